/*
 * When enabled, shows a banner for the current play mode, and reports the end of the effect back
 * to PlayMain.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeEffect : MonoBehaviour {

	[SerializeField]
	GameObject sGameMain;
	[SerializeField]
	GameObject sBackgroundImage;
	[SerializeField]
	GameObject sEffectText;

	 void OnEnable()
	{
		int vGameMode = sGameMain.GetComponent<PlayMain> ().GameMode;

		// Mode 1 shows the time-limit text and mode 2 the move-limit text; any other mode leaves
		// the text and color as they were.
		if (vGameMode == 1) {
			sEffectText.GetComponent<Text> ().text = "LIMIT TIME!!";
			sBackgroundImage.GetComponent<Image> ().color = new Color (0.94f, 0.6f, 0.62f, 1f);
		}

		else if (vGameMode == 2) {
			sEffectText.GetComponent<Text> ().text = "LIMIT MOVE!!";
			sBackgroundImage.GetComponent<Image> ().color = new Color (0.9f, 0.94f, 0.6f, 1f);
		}
	}

	public void EffectEnd()
	{
		sGameMain.GetComponent<PlayMain> ().GameModeEffectEnd ();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
