using System;
using CodeStage.AntiCheat.ObscuredTypes;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class AdMobManager : Singleton<AdMobManager> 
{
    private BannerView bannerView;
    private InterstitialAd interstitial;

    #region Events

    public event EventHandler<EventArgs> OnAdClosed = delegate { };
    public event EventHandler<EventArgs> OnAdFailedToLoad = delegate { };
    public event EventHandler<EventArgs> OnAdLeavingApplication = delegate { };
    public event EventHandler<EventArgs> OnAdLoaded = delegate { };
    public event EventHandler<EventArgs> OnAdOpening = delegate { };

    #endregion
    void Awake()
    {
        DontDestroyOnLoad(this);

        if (ObscuredPrefs.GetLong("soTienNapCard") > 0)
            return;

        InitAdmob();
    }

    private void RequestBanner()
    {
        if (ObscuredPrefs.GetLong("soTienNapCard") > 0)
            return;

        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        // Create a smart banner at the bottom of the screen.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

        // Create an ad request.
        AdRequest request = new AdRequest.Builder().TagForChildDirectedTreatment(false).Build();

        // Load the banner with the request.
        bannerView.LoadAd(request);
        bannerView.Hide();
    }

    private void RequestInterstitial()
    {
        if (ObscuredPrefs.GetLong("soTienNapCard") > 0)
            return;

        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adUnitId);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    public void LoadInterstitial()
    {
        if (ObscuredPrefs.GetLong("soTienNapCard") > 0)
            return;

        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowBanner()
    {
        if (ObscuredPrefs.GetLong("soTienNapCard") > 0)
            return;

        if (bannerView == null)
        {
            RequestBanner();
        }
        bannerView.Show();
    }

    public void ShowInterstitial()
    {
        if (ObscuredPrefs.GetLong("soTienNapCard") > 0)
            return;

        if (interstitial == null)
        {
            RequestInterstitial();
        }

        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void HideBanner()
    {
        if (ObscuredPrefs.GetLong("soTienNapCard") > 0)
            return;

        if (bannerView == null)
        {
            RequestBanner();
        }
        bannerView.Hide();
    }

    public bool IsLoadInterstitial()
    {
        if (interstitial == null)
        {
            RequestInterstitial();
        }
        return interstitial != null && interstitial.IsLoaded();
    }

    public bool IsInit()
    {
        return interstitial != null && bannerView != null;
    }

    public void InitAdmob()
    {
        if (IsInit())
            return;
        RequestBanner();
        RequestInterstitial();
    }
}
