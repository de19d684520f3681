/*
 * Switches a button between sprite 1 and clickable, and sprite 0 and not clickable. It starts in
 * the off state, so sButtonSprite needs at least two entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeViewAd : MonoBehaviour {

	[SerializeField]
	private GameObject sGameMain;
	[SerializeField]
	private Sprite[] sButtonSprite;

	// Use this for initialization
	void Start () {
		ViewAdButtonOnOff (false);
	}

	public void ViewAdButtonOnOff(bool value){
		
		if (value) {
			gameObject.GetComponent<Image> ().sprite = sButtonSprite [1];
			gameObject.GetComponent<Button> ().enabled = true;
		}else{
			gameObject.GetComponent<Image> ().sprite = sButtonSprite [0];
			gameObject.GetComponent<Button> ().enabled = false;	
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
