/*
 * Purchase confirmation popup with five info panels, one per product type. Each show method reads
 * a localized string from MultiLang by a fixed index and writes it into the panel's TitleText
 * child. It then activates the popup and fires that panel's Animator trigger. The two item methods
 * also insert the bought amount, and ClosePopUp hides the popup and each panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseInfoPopUp : MonoBehaviour
{
    [SerializeField] private GameObject sSwapItemPurchaseInfo;
    [SerializeField] private GameObject sMoveItemPurchaseInfo;
    [SerializeField] private GameObject sSubscriptionWeekPurchaseInfo;
    [SerializeField] private GameObject sSubscriptionMonthPurchaseInfo;
    [SerializeField] private GameObject sSubscriptionYearPurchaseInfo;
    // Use this for initialization
    void Start()
    {
    }

    public void SwapItemPurchaseInfoPopUp(int amount){
        string str = Singleton<MultiLang>.Instance.GetText(63);
        Debug.Log(string.Format("SwapItemPurchaseInfo = {0}",str));
        Text text = sSwapItemPurchaseInfo.transform.Find("TitleText").GetComponent<Text>();
        // The localized string must hold a {0} placeholder. For example, an amount of 3 fills {0}
        // with 3.
        text.text = string.Format(str, amount);
        gameObject.SetActive(true);
        // The trigger name must match a parameter in this object's Animator.
        gameObject.GetComponent<Animator>().SetTrigger("SwapItemInfo");
    }

    public void MoveItemPurchaseInfoPopUp(int amount){
        string str = Singleton<MultiLang>.Instance.GetText(64);
        Text text = sMoveItemPurchaseInfo.transform.Find("TitleText").GetComponent<Text>();
        Debug.Log(string.Format("MoveItemPurchaseInfo = {0}", str));
        text.text = string.Format(str, amount);
        gameObject.SetActive(true);
        gameObject.GetComponent<Animator>().SetTrigger("MoveItemInfo");
    }

    public void SubscriptionWeekPurchaseInfoPopUp(){
        string str = Singleton<MultiLang>.Instance.GetText(66);
        // Subscription texts are shown as they are, with no amount inserted.
        Text text = sSubscriptionWeekPurchaseInfo.GetComponent<RectTransform>().Find("TitleText").GetComponent<Text>();
        text.text = str;
        gameObject.SetActive(true);
        gameObject.GetComponent<Animator>().SetTrigger("SubscriptionWeekInfo");
    }

    public void SubscriptionMonthPurchaseInfoPopUp(){
        string str = Singleton<MultiLang>.Instance.GetText(67);
        Text text = sSubscriptionMonthPurchaseInfo.GetComponent<RectTransform>().Find("TitleText").GetComponent<Text>();
        text.text = str;
        gameObject.SetActive(true);
        gameObject.GetComponent<Animator>().SetTrigger("SubscriptionMonthInfo");
    }

    public void SubscriptionYearPurchaseInfoPopUp(){
        string str = Singleton<MultiLang>.Instance.GetText(68);
        Text text = sSubscriptionYearPurchaseInfo.GetComponent<RectTransform>().Find("TitleText").GetComponent<Text>();
        text.text = str;
        gameObject.SetActive(true);
        gameObject.GetComponent<Animator>().SetTrigger("SubscriptionYearInfo");
    }

    /// <summary>
    /// Hides the root and then all five panels, so none of them stays active into the next show.
    /// </summary>
    public void ClosePopUp(){
        gameObject.SetActive(false);
        sSwapItemPurchaseInfo.SetActive(false);
        sMoveItemPurchaseInfo.SetActive(false);
        sSubscriptionWeekPurchaseInfo.SetActive(false);
        sSubscriptionMonthPurchaseInfo.SetActive(false);
        sSubscriptionYearPurchaseInfo.SetActive(false);
    }

    void Update()
    {
    }
}
