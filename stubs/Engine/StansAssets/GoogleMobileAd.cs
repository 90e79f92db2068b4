// Stand-in for Stan's Assets' GoogleMobileAd (the plug-in is not available here): no ad is ever loaded or shown.
using System;
using UnityEngine;

public static class GoogleMobileAd
{
    public static event Action OnInterstitialLoaded;
    public static event Action OnInterstitialOpened;
    public static event Action OnInterstitialClosed;

    public static bool IsInterstitialReady
    {
        get { return false; }
    }

    public static void Init()
    {
    }

    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        return new GoogleMobileAdBanner();
    }

    public static void LoadInterstitialAd()
    {
    }

    public static void ShowInterstitialAd()
    {
    }
}
