/*
 * Button handlers for an exit pop-up: one quits the application, and three each open a fixed web
 * page through Application.OpenURL.
 */
using UnityEngine;

public class ExitPopUp : MonoBehaviour
{
    public void ExitButtonOnClick()
    {
        // Application.Quit has no effect inside the Unity editor, so this only closes a built
        // player.
        Application.Quit();
    }

    public void OpenGuidelinesUrl()
    {
        Application.OpenURL("https://support.google.com/googleplay/answer/7018481?co=GENIE.Platform%3DAndroid&hl=en");
    }

    public void OpenTermsofServiceUrl()
    {
        Application.OpenURL("http://www.dravitix.com/?page_id=440");
    }

    public void OpenPravacyUrl()
    {
        Application.OpenURL("http://www.dravitix.com/?page_id=403");
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
