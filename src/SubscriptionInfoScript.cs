using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Subscription notice pop-up text.
/// </summary>
public class SubscriptionInfoScript : MonoBehaviour
{
    [SerializeField]
    private Text sInfoText;

    public void SetStringInfoText(string str)
    {
        sInfoText.text = str;
    }
}
