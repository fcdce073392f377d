// Stands in for the two ads SDKs: the ads and analytics one behind the game's FuseBox (FuseAPI) and the
// interstitial one behind its ChartboostController (Chartboost). Nothing is shown or sent: the session
// starts at once with an empty remote configuration, an ad shown completes at once (its close event),
// events and purchases are printed.
using System;
using System.Collections.Generic;

public static class FuseAPI
{
    public static event Action GameConfigurationReceived;
    public static event Action AdWillClose;

    public static void StartSession(string appKey)
    {
        Console.WriteLine("[Ads] session started");
        if (GameConfigurationReceived != null)
        {
            GameConfigurationReceived();
        }
    }

    public static string GetGameConfigurationValue(string key)
    {
        return null;
    }

    public static void ShowAd()
    {
        Console.WriteLine("[Ads] video ad shown and closed");
        if (AdWillClose != null)
        {
            AdWillClose();
        }
    }

    public static void RegisterEvent(string name, Dictionary<string, object> values)
    {
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, object> pair in values)
        {
            pairs.Add(pair.Key + "=" + pair.Value);
        }
        Console.WriteLine("[Ads] event " + name + " " + string.Join(" ", pairs));
    }

    public static void RegisterInAppPurchase(string productId)
    {
        Console.WriteLine("[Ads] purchase " + productId);
    }
}

public static class Chartboost
{
    private static readonly HashSet<string> _cached = new HashSet<string>();

    public static event Action<string> didDismissInterstitial;

    public static void cacheInterstitial(string location)
    {
        _cached.Add(location);
    }

    public static bool hasInterstitial(string location)
    {
        return _cached.Contains(location);
    }

    public static void showInterstitial(string location)
    {
        _cached.Remove(location);
        Console.WriteLine("[Ads] interstitial " + location + " shown and closed");
        if (didDismissInterstitial != null)
        {
            didDismissInterstitial(location);
        }
    }
}
