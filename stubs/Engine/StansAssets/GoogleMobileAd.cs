// Stand-in for Stan's Assets' GoogleMobileAd (the plug-in is not available here): an interstitial asked for is loaded
// on the next frame, and one shown opens and closes at once; the banner is plain.
using System;
using UnityEngine;

public static class GoogleMobileAd
{
    public static event Action OnInterstitialLoaded;
    public static event Action OnInterstitialOpened;
    public static event Action OnInterstitialClosed;

    private static bool interstitialReady;

    public static bool IsInterstitialReady
    {
        get { return interstitialReady; }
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
        Host.Post(() =>
        {
            interstitialReady = true;
            if (OnInterstitialLoaded != null)
            {
                OnInterstitialLoaded();
            }
        });
    }

    public static void ShowInterstitialAd()
    {
        if (!interstitialReady)
        {
            return;
        }
        interstitialReady = false;
        Debug.Log("GoogleMobileAd: interstitial shown");
        if (OnInterstitialOpened != null)
        {
            OnInterstitialOpened();
        }
        if (OnInterstitialClosed != null)
        {
            OnInterstitialClosed();
        }
    }
}
