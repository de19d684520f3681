/*
 * Shows one viral pop-up at a time by activating this object and hiding all the others. Yes on the
 * first opens pop-up 1. ViralPopUp2YesClick grants 50 turns, refreshes GameMain's turn text and
 * sets OpenViral to 0 before closing.
 */
using UnityEngine;

public class ViralView : MonoBehaviour {

	[SerializeField]
	private GameObject sGameMain;
	[SerializeField]
	private GameObject[] sViralPopUp;

	// Use this for initialization
	void Start () {

	}

	private void AllNonDisplayViralPopUp(){
		foreach (GameObject viralPopUp in sViralPopUp) {
			viralPopUp.SetActive (false);
		}

	}

	public void ShowViralPopUp(int num){
		gameObject.SetActive (true);

		AllNonDisplayViralPopUp ();

		// num must be a valid index into sViralPopUp; the others have already been hidden above.
		sViralPopUp [num].SetActive (true);

	}
	public void ViralPopUp1YesClick(){
		ShowViralPopUp (1);
	}

	public void ViralPopUp1NoClick(){
		gameObject.SetActive (false);
	}

	public void ViralPopUp2YesClick(){
		Singleton<GameDataPlayControl>.Instance.TurnCount += 50;
		sGameMain.GetComponent<GameMain> ().ChangeTurnCountTextValue (Singleton<GameDataPlayControl>.Instance.TurnCount);
		Singleton<GameDataPlayControl>.Instance.OpenViral = 0;
		gameObject.SetActive (false);
	}
	// Update is called once per frame
	void Update () {
		
	}
}
