/*
 * Shows an interstitial ad once level 2 has a complete-stage count above zero and the intro view
 * flag is off. The component stays disabled from Awake until EnableInitialView turns it on.
 * FixedUpdate then retries ShowInterstitial2 on each physics step and disables itself on success
 * or when the countdown runs out.
 */
using UnityEngine;

public class InitialView : MonoBehaviour {

	[SerializeField]
	private GameObject sAdObject;

	int _UpdateCount = 5;

	void Awake(){
		Debug.Log ("InitialView Awake enabled = false;");
		enabled = false;
	}

	public void EnableInitialView(){
		Debug.Log ("InitialView EnableInitialView ");
			if (Singleton<GameDataPlayControl>.Instance.GetCompleteStage (2) > 0 &&
			    !Singleton<GameDataPlayControl> .Instance.OpenintroViewOk) {
			Debug.Log ("InitialView EnableInitialView enabled = true");
			_UpdateCount = 5;
			enabled = true;
			}

	}
	public void ShowInterstitialAD(){
		if (!Singleton<GameDataPlayControl>.Instance.OpenintroViewOk) {
			sAdObject.GetComponent<admobScript> ().ShowInterstitial ();
		}
	}

	void OnEnable(){
		Debug.Log ("InitialView OnEnable ShowInterstitial()");
		// Subscribers skip the ad: the enable is undone at once, so FixedUpdate never runs.
		if (Singleton<GameDataPlayControl> .Instance.SubscriptionItemOk) {
			Debug.Log ("SubscriptionItemOk");
			enabled = false;
		}
	}
	void Start () {
	}

	void FixedUpdate(){
		Debug.Log ("InitialView FixedUpdate");
	
		if (sAdObject.GetComponent<admobScript> ().ShowInterstitial2 ()) {
			enabled = false;
		}
			else{
				// The check comes before the decrement, so starting from 5 it takes seven failed
				// calls (5, 4, 3, 2, 1, 0, -1) before the component turns itself off.
				if (_UpdateCount < 0) {
					enabled = false;
				}
				_UpdateCount--;
			}
	}
}
