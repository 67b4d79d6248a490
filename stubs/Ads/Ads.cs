// Stand-in for the ad and analytics plugins (AdMobAndroid, AdMobAndroidAd, AdMobAdPlacement,
// ChartboostAndroid, ChartboostAndroidManager, FlurryAndroid): each records what was asked.
using System;
using System.Collections.Generic;

/// <summary>
/// Each ad and analytics call is recorded in a list and flips a flag instead of showing an ad: a
/// requested interstitial is ready at once, and a cached Chartboost interstitial fires its cached
/// event at once, where the real networks load asynchronously.
/// </summary>
public enum AdMobAndroidAd { SMART_BANNER }

public enum AdMobAdPlacement { TOP_CENTER }

public static class AdMobAndroid
{
    // Each call, as "method argument...".
    public static readonly List<string> asked = new List<string>();
    public static bool bannerShown;
    public static bool interstitialReady;

    public static void init(string publisherId) { asked.Add("init " + publisherId); }

    public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
    {
        asked.Add("createBanner " + type + " " + placement);
        bannerShown = true;
    }

    public static void destroyBanner()
    {
        asked.Add("destroyBanner");
        bannerShown = false;
    }

    public static void requestInterstital(string unitId)
    {
        asked.Add("requestInterstital " + unitId);
        interstitialReady = true;
    }

    public static bool isInterstitalReady() { return interstitialReady; }

    public static void displayInterstital()
    {
        asked.Add("displayInterstital");
        interstitialReady = false;
    }
}

public static class ChartboostAndroidManager
{
    public static event Action<string> didCacheInterstitialEvent;
#pragma warning disable 67 // nothing fails here; the event is only subscribed to
    public static event Action<string> didFailToCacheInterstitialEvent;
#pragma warning restore 67

    internal static void Cached(string location) { didCacheInterstitialEvent?.Invoke(location); }
}

public static class ChartboostAndroid
{
    // Each call, as "method argument...".
    public static readonly List<string> asked = new List<string>();
    public static bool interstitialCached;

    public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInAdvance)
    {
        asked.Add("init " + appId);
    }

    public static void cacheInterstitial(string location)
    {
        asked.Add("cacheInterstitial " + location);
        interstitialCached = true;
        ChartboostAndroidManager.Cached(location);
    }

    public static bool hasCachedInterstitial(string location) { return interstitialCached; }

    public static void showInterstitial(string location)
    {
        asked.Add("showInterstitial " + location);
        interstitialCached = false;
    }
}

public static class FlurryAndroid
{
    // The names of the events logged.
    public static readonly List<string> events = new List<string>();

    public static void logEvent(string eventName) { events.Add(eventName); }
}
