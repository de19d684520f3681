/*
 * Fills a UI Text from a localized format string using two fixed inspector values. It registers
 * once with MultiLang on the first Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiValueText : MultiText
{
    [SerializeField]
    private int firstValue;
    [SerializeField]
    private int secondValue;

    private void Start() {
        if (m_text == null) {
            m_text = gameObject.GetComponent<Text>();
        }
    }

    public override void UpdateText() {
        if (TextIndex >= 0) {
            string originStr = Singleton<MultiLang>.Instance.GetText(TextIndex);
            // For example, "{0}/{1}" with 3 and 10 gives "3/10".
            m_text.text = string.Format(originStr, firstValue, secondValue);
        }
    }

    void Update() {
        Singleton<MultiLang>.Instance.AddTextList(this);
        UpdateText();
        this.enabled = false;
    }
}
