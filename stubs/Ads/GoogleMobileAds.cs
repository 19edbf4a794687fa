// Plain stand-in of the banner ad SDK (GoogleMobileAds.Api): no ad network is reachable here, so a
// banner never loads and nothing is ever shown.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder SetGender(Gender gender)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    /// <summary>
    /// A banner that never receives an ad: AdLoaded is never raised.
    /// </summary>
    public class BannerView
    {
        public event EventHandler<EventArgs> AdLoaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }

        public void Destroy()
        {
        }
    }
}
