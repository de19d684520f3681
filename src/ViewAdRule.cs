/*
 * Runs a cooldown for an ad button. DisableAdButton records the start time, sets the button off
 * and enables the component. Each frame, Update writes the remaining time to the child
 * CoolTimeText. Once the whole elapsed minutes reach sLimitMinutes, EnableAdButton stops the timer
 * and turns the button back on. Badge icons follow the button state, except on the object named
 * BlockShopViewAdTime, where they also show at 200 or more stars or while no cooldown runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewAdRule : MonoBehaviour {

	[SerializeField]
	private GameObject sViewAdButton;
	private float RecordTime;

	private bool isAdOK;
	private System.DateTime StartDate;

	[SerializeField]
	private int sLimitMinutes;

	[SerializeField]
	private GameObject[] sBadgeIcons;
	void Awake(){
	}

	// Use this for initialization
	void Start () {
		EnableAdButton ();
		BadgeIconOnOff (true);

	}

	public void BadgeIconOnOff(bool onoff){
		// For the block-shop object, a stopped timer or 200+ stars forces badges on whatever onoff
		// says.
		if (sBadgeIcons.Length > 0) {
			foreach(GameObject obj in sBadgeIcons){
				if (this.gameObject.name == "BlockShopViewAdTime") {
					if (Singleton<GameDataPlayControl>.Instance.EarnStar >= 200 ||
					   !isAdOK) {
						obj.SetActive (true);
					} else {
						obj.SetActive (onoff);
					}
				} else {
					obj.SetActive (onoff);
				}
			}
		}
	}

	public void ShowBadgeIcon(){
		if (sBadgeIcons.Length > 0) {
			foreach(GameObject obj in sBadgeIcons){
				if (this.gameObject.name == "BlockShopViewAdTime") {
					Debug.Log ("ShowBlockIconOnOff");
					Debug.Log ("obj.name = " + obj.name);
					if (Singleton<GameDataPlayControl>.Instance.EarnStar >= 200 ||
					   !isAdOK) {
						obj.SetActive (true);
					} else {
						obj.SetActive (false);
					}
				}
			}
		}
	}
		
	public void StartTime(){
		isAdOK = true;
		enabled = true;
		RecordTime = 0.0f;
	}

	public void StopTime(){
		isAdOK = false;
		// Disabling the component stops Update, so the countdown is no longer polled.
		enabled = false;
		sViewAdButton.transform.Find("CoolTimeText").GetComponent<Text>().text ="00:00:00";
	}

	//For On Restart;
	public void EnableAdButton(){
		StopTime ();
		BadgeIconOnOff (true);
		sViewAdButton.GetComponent<ViewAdReward> ().ViewAdButtonOnOff (true);
	}

	public void DisableAdButton(){
		StartTime ();
		BadgeIconOnOff (false);

		// Local wall-clock time, so changing the device clock shifts the remaining cooldown.
		StartDate = System.DateTime.Now;
		RecordTime = 0.0f;
		sViewAdButton.GetComponent<ViewAdReward> ().ViewAdButtonOnOff (false);
	}

	public void DisplayCoolTime(string timestr){
		sViewAdButton.transform.Find("CoolTimeText").GetComponent<Text>().text = timestr;
	}

	/// <summary>
	/// Whole minutes elapsed, hours included. Example: limit 5, elapsed 1:20 shows 00:03:39.
	/// </summary>
	public int GetDiffTime(){
		System.TimeSpan span = System.DateTime.Now - StartDate;

		int seconds = span.Seconds;
		int minutes = (int)span.TotalMinutes;

		// Hours are fixed at 00, so limits above 60 minutes show a minute field above 59.
		string timeStr = string.Format("00:{0:00}:{1:00}",sLimitMinutes - 1 - minutes, 59 - seconds);

		sViewAdButton.transform.Find("CoolTimeText").GetComponent<Text>().text = timeStr;

		return minutes;
	}

	public string GetDiffTimeStr(){
		System.TimeSpan span = System.DateTime.Now - StartDate;

		int seconds = span.Seconds;
		int minutes = (int)span.TotalMinutes;

		return string.Format("00:{0:00}:{1:00}",sLimitMinutes - 1 - minutes, 59 - seconds);
	}

	// Update is called once per frame
	void Update () {
		if (isAdOK) {
			var diffMinutes = GetDiffTime ();

			// At the last whole minute the display reaches 00:00:00, and at sLimitMinutes the
			// button comes back.
			if (diffMinutes >= sLimitMinutes) {
				EnableAdButton ();
			} else {
				RecordTime = 0.0f;
			}
			ShowBadgeIcon ();
		}
	}
}
