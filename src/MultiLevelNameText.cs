/*
 * Shows a level's name in the current language and hands the same name to the parent object's
 * LevelNavCell, which must exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiLevelNameText : MultiText
{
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
        if (TextIndex >= 0)
        {
            m_text.text = Singleton<MultiLang>.Instance.GetLevelNameText(TextIndex);
            this.gameObject.transform.parent.gameObject.GetComponent<LevelNavCell>().SetLevelName(m_text.text);
        }
    }

    void Update()
    {
        // On its first frame it registers with MultiLang, fills in the text and disables itself,
        // so later updates come only from MultiLang.ChangeLang.
        Singleton<MultiLang>.Instance.AddTextList(this);
        UpdateText();
        this.enabled = false;
    }
}
