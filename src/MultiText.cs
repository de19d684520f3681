/*
 * Fills a UI Text from MultiLang by TextIndex and can mirror the result into a second Text. On its
 * first Update it registers with MultiLang, fills the text and disables itself, so Update does not
 * run again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiText : MonoBehaviour
{
    [SerializeField] protected Text sCronText;
    protected Text m_text;
    [SerializeField] protected int TextIndex = -1;

    private void Start() {
        if (m_text == null) {
            m_text = gameObject.GetComponent<Text>();
        }
    }

    public virtual void UpdateText() {
        if (TextIndex >= 0) {
            m_text.text = Singleton<MultiLang>.Instance.GetText(TextIndex);

            if(sCronText != null) {
                sCronText.text = m_text.text;
            }
        }
    }

    void Update() {
        Singleton<MultiLang>.Instance.AddTextList(this);
        UpdateText();
        this.enabled = false;
    }
}
