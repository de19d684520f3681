/*
 * Switches an ad-reward button between clickable with sprite 1 and not clickable with sprite 0.
 * ViewAdRule calls it when its cooldown starts and ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewAdReward : MonoBehaviour {

	[SerializeField]
	private Sprite[] sButtonSprite;

	void Awake(){
	}
	// Use this for initialization
	void Start () {
		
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
