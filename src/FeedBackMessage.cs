using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short notice on screen. The texts come from MultiLang in this order: swap item help, new level
/// open, restored purchases, bought item.
/// </summary>
public class FeedBackMessage : MonoBehaviour
{
    [SerializeField]
    private Text sMessageText;

    private List<string> texts = new List<string>();

    public void UpdateTexts(List<string> feedBackTexts)
    {
        texts = new List<string>(feedBackTexts);
    }

    private void ShowMessage(int index)
    {
        sMessageText.text = texts[index];
        gameObject.SetActive(true);
    }

    public void SwapBlockMethodInformation() { ShowMessage(0); }
    public void NewLevelOpenMessage() { ShowMessage(1); }
    public void RestoreItemMessage() { ShowMessage(2); }
    public void BuyItemMessage() { ShowMessage(3); }
}
