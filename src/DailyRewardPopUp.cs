using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Star effect of the daily reward; its sprite changes with the reward day.
/// </summary>
public class DailyRewardPopUp : MonoBehaviour
{
    [SerializeField]
    private Sprite[] sDailyRewardEffectImage;
    [SerializeField]
    private Image sStarImage;

    public void ChangeDailyRewardEffectImage(int imageNum)
    {
        // imageNum is the day from 0 to 6, so the array needs seven sprites.
        sStarImage.sprite = sDailyRewardEffectImage[imageNum];
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }
}
