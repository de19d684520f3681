using UnityEngine;

/// <summary>
/// The success window's frame; holds the stars rewarded for the clear being shown.
/// </summary>
public class SuccessPopUP : MonoBehaviour
{
    private int rewardStarCount;

    public int RewardStarCount
    {
        get { return rewardStarCount; }
        set { rewardStarCount = value; }
    }
}
