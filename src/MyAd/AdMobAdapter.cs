using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

namespace MyAd
{
    class AdmobAdapter : IAdNetwork, IInterstitialAdNetwork, IRewardAdNetwork
    {
        AdMobManager _admobManager;
        bool _isInit;

        #region IAdNetwork implementation
        public event EventHandler<EventArgs> OnAdClosed = delegate { };
        public event EventHandler<EventArgs> OnAdFailedToLoad = delegate { };
        public event EventHandler<EventArgs> OnAdLeavingApplication = delegate { };
        public event EventHandler<EventArgs> OnAdLoaded = delegate { };
        public event EventHandler<EventArgs> OnAdOpening = delegate { };
        public event EventHandler<EventArgs> OnAdRewarded = delegate { };
        public event EventHandler<EventArgs> OnAdStarted = delegate { };
        public event EventHandler<EventArgs> OnAdSkipping = delegate { };
        public event EventHandler<EventArgs> OnAdLimited = delegate { };

        public void CreateAd()
        {
            _admobManager = AdMobManager.Instance;
            _admobManager.OnAdLoaded += (sender, e) =>
            {
                OnAdLoaded(this, EventArgs.Empty);
            };

            _admobManager.OnAdOpening += (sender, e) =>
            {
                OnAdOpening(this, EventArgs.Empty);
            };

            _admobManager.OnAdFailedToLoad += (sender, e) =>
            {
                OnAdFailedToLoad(this, EventArgs.Empty);
            };

            _admobManager.OnAdClosed += (sender, e) =>
            {
                OnAdRewarded(this, EventArgs.Empty);
                OnAdClosed(this, EventArgs.Empty);
            };

            _admobManager.OnAdLeavingApplication += (sender, e) =>
            {
                OnAdLeavingApplication(this, EventArgs.Empty);
            };
        }

        public void CreateInterstitialAd()
        {
        }

        public void CreateRewardAd()
        {
        }

        public bool IsLoaded()
        {
            return _admobManager.IsLoadInterstitial();
        }

        public bool IsInit()
        {
            return _admobManager.IsLoadInterstitial();
        }

        public void LoadAd(string adUnitId="")
        {
            _admobManager.LoadInterstitial();
        }

        public void SwitchGame()
        {
        }

        #endregion

        public void PlayAd()
        {
            _admobManager.ShowInterstitial();
        }
    }
}
