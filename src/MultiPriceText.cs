/*
 * Shows a product's localized price from the Purchaser instead of a language-table string, yet
 * registers with MultiLang so each language refresh asks for the price again.
 */
using UnityEngine;
using UnityEngine.UI;
using CompleteProject;

public class MultiPriceText : MultiText
{
    [SerializeField]
    private string sProductID;

    [SerializeField]
    private Purchaser sPurchaser;

    // Use this for initialization
    void Start()
    {
        if (m_text == null)
        {
            m_text = this.gameObject.GetComponent<Text>();
        }
    }

    public override void UpdateText()
    {
        // TextIndex only gates the update here; it does not pick the string.
        if (TextIndex >= 0)
        {
            m_text.text = sPurchaser.GetlocalizedPriceString(sProductID);
        }
    }

    void Update()
    {
        Singleton<MultiLang>.Instance.AddTextList(this);
        UpdateText();
        this.enabled = false;
    }
}
