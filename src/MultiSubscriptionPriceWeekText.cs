/*
 * Shows a product's localized store price, either alone with a trailing arrow or inserted into a
 * localized text. It registers once with MultiLang on the first Update and then disables itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CompleteProject;

public class MultiSubscriptionPriceWeekText : MultiText
{
    [SerializeField]
    private string sProductID;
    [SerializeField]
    private Purchaser sPurchaser;
    [SerializeField]
    private bool sAppendArrow;

    string SellPrice;

    private void Start() {
        if (m_text == null) {
            m_text = gameObject.GetComponent<Text>();
        }
    }

    public override void UpdateText() {
        if (TextIndex >= 0) {
            string originStr = Singleton<MultiLang>.Instance.GetText(TextIndex);
            SellPrice = sPurchaser.GetlocalizedPriceString(sProductID);
            if (sAppendArrow) {
                m_text.text = string.Format("{0} ->", SellPrice);
            }
            else {
                // The localized string is used as the format, so it must hold a {0} placeholder
                // where the price goes.
                m_text.text = string.Format(originStr, SellPrice);
                Debug.Log("12314" + originStr);
            }
        }
    }

    void Update() {
        Singleton<MultiLang>.Instance.AddTextList(this);
        UpdateText();
        this.enabled = false;
    }
}
