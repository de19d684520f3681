using UnityEngine;

/// <summary>
/// Interstitial ads are allowed from a set level on.
/// </summary>
public class AdRule : MonoBehaviour
{
    [SerializeField]
    private int sInterstitialStartLevel = 1;

    public bool RequestInterstialAdOK(int level)
    {
        return level >= sInterstitialStartLevel;
    }
}
