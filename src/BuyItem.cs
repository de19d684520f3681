using UnityEngine;

/// <summary>
/// Buy-item window. Play is paused while it is open; InitMenuControl.hideBuyItemWindow resumes it.
/// </summary>
public class BuyItem : MonoBehaviour
{
    [SerializeField]
    private GameObject sGameMain;
    [SerializeField]
    private GameObject sBuySubscriptionButton;

    public void ShowBuyItemWindow()
    {
        sGameMain.GetComponent<PlayMain>().enabled = false;
        gameObject.SetActive(true);
    }

    public void OpenBuySubscriptionButtonOnOff(bool onoff)
    {
        sBuySubscriptionButton.SetActive(onoff);
    }
}
