using System;
using Valvalin;
using GoogleMobileAds.Api;
using UnityEngine;
using EventArgs = System.EventArgs;

public class AdsInitializer : MonoBehaviour
{
    public BannerView BannerView;

    public static bool IsHeyzapInitialized;

    // Use this for initialization
    private void Start()
    {
        ProgressManager.OnAdsDisable += OnAdsDisable;

        if (ProgressManager.IsAds)
        {
            if (!IsHeyzapInitialized)
            {
                HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.DISABLE_MEDIATION);
                IsHeyzapInitialized = true;
            }

            HZVideoAd.fetch("default");
            RequestAdmobBanner();
            if (BannerView != null)
            {
                BannerView.Show();
            }
        }
    }

    private void OnAdsDisable()
    {
        if (BannerView != null)
        {
            this.BannerView.Hide();
        }
    }

    private void RequestAdmobBanner()
    {
        string adUnitId = "unexpected_platform";
#if UNITY_EDITOR || UNITY_ANDROID
        adUnitId = "YOUR_ANDROID_ADMOB_AD_UNIT_ID";
#elif UNITY_IPHONE
                adUnitId = "YOUR_IOS_ADMOB_AD_UNIT_ID";
#endif

        BannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

        AdRequest request = new AdRequest.Builder()
            .SetGender(Gender.Male)
            .Build();

        this.BannerView.AdLoaded += OnAdMobLoaded;

        BannerView.LoadAd(request);
    }

    private void OnAdMobLoaded(object sender, EventArgs e)
    {
        this.BannerView.AdLoaded -= OnAdMobLoaded;
    }

    void OnDestroy()
    {
        ProgressManager.OnAdsDisable -= OnAdsDisable;
        if (BannerView != null)
        {
            this.BannerView.Hide();
            this.BannerView.Destroy();
        }
    }
}
