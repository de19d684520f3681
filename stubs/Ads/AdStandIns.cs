// Stand-in for the ad SDK wrappers the scene carries (admobScript for AdMob banners/interstitials,
// UnityAdMgr for Unity Ads rewarded video): prints what would show and records it; no ad network,
// no reward is granted (the scripts wire no reward callback to these calls).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdLog
{
    public static readonly List<string> Shown = new List<string>();
    public static bool BannerVisible;
    internal static void Show(string what) { Shown.Add(what); Console.WriteLine("Ad: " + what); }
}

public class admobScript : MonoBehaviour
{
    public void ShowInterstitial() => AdLog.Show("interstitial");

    // Returns whether an interstitial was shown; the stand-in always "shows" one.
    public bool ShowInterstitial2() { AdLog.Show("interstitial"); return true; }

    public void ShowBannerViewOnOff(bool on) { AdLog.BannerVisible = on; AdLog.Show(on ? "banner on" : "banner off"); }

    public void GiveBannerMe() => AdLog.Show("banner request");
}

public class UnityAdMgr : MonoBehaviour
{
    public void ShowRewardAdSuccessWindow() => AdLog.Show("rewarded video (success window)");
}
