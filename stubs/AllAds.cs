// Stand-in for the ads wrapper (not rebuilt): prints each ad it is asked to show.
using System;
using UnityEngine;

public class AllAds : MonoBehaviour
{
    public static AllAds Instance { get { return FindObjectOfType<AllAds>(); } }

    public void showBanner() { Console.WriteLine("[ads] banner"); }
    public void ShowInterstitialAd() { Console.WriteLine("[ads] interstitial"); }
    public void RandomAdsShow() { Console.WriteLine("[ads] random ad"); }
}
