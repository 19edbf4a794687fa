namespace GoogleMobileAds.Common
{
    // This interface acts as a wrapper around the AdListener class, hiding the platform specific
    // details.
    internal interface IAdListener
    {
        void FireAdLoaded();
        void FireAdFailedToLoad(string message);
        void FireAdOpened();
        void FireAdClosing();
        void FireAdClosed();
        void FireAdLeftApplication();
    }
}
