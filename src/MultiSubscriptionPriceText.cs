/*
 * Localized text that shows a subscription's undiscounted price beside its current store price.
 * Like the other MultiText types, it registers with MultiLang, fills the text once on the first
 * Update and then disables itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CompleteProject;

public class MultiSubscriptionPriceText : MultiText
{
    [SerializeField]
    private string sProductID;
    [SerializeField]
    private Purchaser sPurchaser;
    [SerializeField]
    private float discountRate;

    string SellPrice;

    private void Start() {
        if (m_text == null) {
            m_text = gameObject.GetComponent<Text>();
        }
    }

    public override void UpdateText() {
        if (TextIndex >= 0) {
            SellPrice = sPurchaser.GetlocalizedPriceString(sProductID);
            char[] strCC = SellPrice.ToCharArray();
            // Treats the first character as the currency symbol and parses the rest as a number.
            // For example, "$4.99" with a discountRate of 50 gives an origin of 9.98, so the text
            // reads "$9.98 ->" above "$4.99".
            float remain = float.Parse(SellPrice.Substring(1, SellPrice.Length - 1));
            float origin = remain * 100 / discountRate;
            m_text.text = string.Format("{0}{1:F} ->\n{2}", strCC[0], origin, SellPrice);
        }
    }

    void Update() {
        Singleton<MultiLang>.Instance.AddTextList(this);
        UpdateText();
        this.enabled = false;
    }
}
