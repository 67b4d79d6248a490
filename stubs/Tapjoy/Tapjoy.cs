// Stand-in for the Tapjoy plugin (TapjoyAndroid, TapjoyAndroidManager). Points are an earned
// currency, so nothing here pays: the player has 0 points unless a test sets them.
using System;

public static class TapjoyAndroidManager
{
    public static event Action<int> getUpdatePointsEvent;

    internal static void UpdatePoints(int points) { getUpdatePointsEvent?.Invoke(points); }
}

public static class TapjoyAndroid
{
    public static int points { get; private set; }
    public static int offersShown;
    public static int fullScreenAdsShown;

    // For tests only: the player's points.
    public static void SetPointsForTest(int value) { points = value; }

    public static void init(string appId, string secretKey, bool enableLogging) { }

    public static void getTapPoints() { TapjoyAndroidManager.UpdatePoints(points); }

    public static void showOffers() { offersShown++; UnityEngine.Debug.Log("Tapjoy: the offer wall"); }

    public static void showFullScreenAd() { fullScreenAdsShown++; }

    // Refused (no change) when the player has fewer points than asked.
    public static void spendTapPoints(int amount)
    {
        if (amount > 0 && amount <= points) points -= amount;
    }
}
