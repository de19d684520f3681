/*
 * Turn warning popup: the ad button's state is forwarded to its NoticeViewAd, the back button just
 * hides the popup, and the buy button swaps the popup for the item purchase window.
 */
using UnityEngine;

public class TurnWarningWindow : MonoBehaviour
{
    [SerializeField]
    private GameObject sBuyItemWindow;

    [SerializeField]
    private GameObject sTurnBuyViewAdButton;

    private void OnEnable()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void TurnBuyViewAdButtonOnOff(bool value)
    {
        if (value)
        {
            sTurnBuyViewAdButton.GetComponent<NoticeViewAd>().ViewAdButtonOnOff(true);
        }
        else
        {
            sTurnBuyViewAdButton.GetComponent<NoticeViewAd>().ViewAdButtonOnOff(false);
        }
    }

    public void PrevButtonOnClick()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides itself before showing the buy window, so only one of the two is active.
    /// </summary>
    public void BuyTurnButtonOnClick()
    {
        gameObject.SetActive(false);
        sBuyItemWindow.SetActive(true);
    }

    public void ViewAdButtonOnClick()
    {
    }


    // Update is called once per frame
    void Update()
    {

    }
}
