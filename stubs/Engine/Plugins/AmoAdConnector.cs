// Stands in for AmoAdConnector, the interstitial ad plug-in (AMoAd): ShowInterstitial only logs
// and counts, as there is no ad network here.
using UnityEngine;

public static class AmoAdConnector
{
    /// <summary>How many interstitials were asked for since start.</summary>
    public static int InterstitialCount;

    public static void ShowInterstitial()
    {
        InterstitialCount++;
        Debug.Log("AmoAd: ShowInterstitial (" + InterstitialCount + ")");
    }
}
