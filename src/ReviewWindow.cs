/*
 * Review prompt made of several popup windows. DisplayReviewPopUp activates this object and shows
 * just the window at the given index. The first window's yes leads to index 2 and its no to index
 * 1. The answers there set OpenReview in GameDataPlayControl, open the store page or a support
 * mail, and close the prompt.
 */
using System;
using UnityEngine;

public class ReviewWindow : MonoBehaviour
{
    [SerializeField] GameObject[] sPopUpWindows;

    // Use this for initialization
    void Start()
    {

    }
    void AllNonDisplayReviewPopUp(){
        //disable
        foreach (GameObject obj in sPopUpWindows)
        {
            obj.SetActive(false);
        }
    }

    public void DisplayReviewPopUp(int num){
        gameObject.SetActive(true);
        AllNonDisplayReviewPopUp();
        sPopUpWindows[num].SetActive(true);
    }

    public void PopUpWindow1YesClick(){
        DisplayReviewPopUp(2);
    }

    public void PopUpWindow1NoClick()
    {
        DisplayReviewPopUp(1);
    }

    public void PopUpWindow2YesClick()
    {
        gameObject.SetActive(false);
        Singleton<GameDataPlayControl>.Instance.OpenReview = 0;
        EmailUs();
    }
    public void PopUpWindow2NoClick(){
        Singleton<GameDataPlayControl>.Instance.OpenReview = 0;
        gameObject.SetActive(false);
    }

    public void PopUpWindow3YesClick()
    {
        Application.OpenURL("market://details?id=com.example.slidematch");
        Singleton<GameDataPlayControl>.Instance.OpenReview = 0;
        gameObject.SetActive(false);
    }
    public void PopUpWindow3NoClick()
    {
        // Only this answer stores 2 along with today's date. Every other answer here sets
        // OpenReview to 0.
        Singleton<GameDataPlayControl>.Instance.OpenReview = 2;
        Singleton<GameDataPlayControl>.Instance.ReviewDate = DateTime.Today.ToShortDateString();
        gameObject.SetActive(false);
    }

    public void EmailUs () {
		var email = "support@mail.example";
		var subject = MyEscapeURL ("-- SlideMatch --");
		var body = MyEscapeURL (string.Empty);
		Application.OpenURL ("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    string MyEscapeURL (string url) {
		return WWW.EscapeURL (url).Replace ("+", "%20");
    }

    void Update()
    {
    }
}
