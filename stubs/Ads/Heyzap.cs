// Plain stand-in of the video and interstitial ad SDK (Heyzap): no ad network is reachable here, so
// no ad is ever available, nothing is shown and no display listener is called.

/// <summary>
/// SDK start-up; nothing to start here.
/// </summary>
public static class HeyzapAds
{
    public const int DISABLE_MEDIATION = 1;

    public delegate void AdDisplayListener(string state, string tag);

    public static void start(string publisherId, int options)
    {
    }
}

public static class HZVideoAd
{
    public static void fetch(string tag)
    {
    }

    public static bool isAvailable(string tag)
    {
        return false;
    }

    public static void setDisplayListener(HeyzapAds.AdDisplayListener listener)
    {
    }

    public static void show(string tag)
    {
    }
}

public static class HZInterstitialAd
{
    public static bool isAvailable(string tag)
    {
        return false;
    }

    public static void setDisplayListener(HeyzapAds.AdDisplayListener listener)
    {
    }

    public static void show(string tag)
    {
    }
}
