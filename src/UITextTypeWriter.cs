/*
 * Reveals a localized text line by line each time the object is enabled, then shows a close button
 * that hides the intro view and itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITextTypeWriter : MonoBehaviour
{
    [SerializeField]
    private GameObject sIntroView;
    [SerializeField]
    private GameObject sCloseButton;
    [SerializeField]
    private int index;

    private Text txt;
    private string story;
    private List<string> multiLine = new List<string>();

    private void Awake()
    {
        txt = GetComponent<Text>();
    }

    private void OnEnable()
    {
        // Clearing first stops a re-enable from replaying the previous run's lines.
        if (multiLine.Count > 0)
        {
            multiLine.Clear();
        }

        string story = Singleton<MultiLang>.Instance.GetText(index);

        txt.text = string.Empty;

        multiLine.AddRange(story.Split('\n'));

        StartCoroutine("PlayText");
    }

    void Start()
    {

    }

    public void CloseIntroView()
    {
        sIntroView.SetActive(false);
        sCloseButton.SetActive(false);
    }

    IEnumerator PlayCharText()
    {
        foreach (char c in story)
        {
            txt.text += c;
            yield return new WaitForSeconds(0.125f);
        }
    }

    IEnumerator PlayText()
    {
        foreach (string str in multiLine)
        {
            // Each line gets its own newline, and the 0.8 s wait also follows the last line, so
            // the close button appears 0.8 s after it.
            txt.text += str;
            txt.text += "\n";
            yield return new WaitForSeconds(0.8f);
        }
        sCloseButton.SetActive(true);
    }

    void Update()
    {

    }
}
