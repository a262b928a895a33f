#define useAdcolony
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyAd
{
#if useAdcolony
    class AdcolonyAdapter : IAdNetwork, IInterstitialAdNetwork, IRewardAdNetwork
    {
        private ADCAdManager adcolonyManager;
        public event EventHandler<EventArgs> OnAdClosed = delegate { };
        public event EventHandler<EventArgs> OnAdFailedToLoad = delegate { };
        public event EventHandler<EventArgs> OnAdLeavingApplication = delegate { };
        public event EventHandler<EventArgs> OnAdLoaded = delegate { };
        public event EventHandler<EventArgs> OnAdOpening = delegate { };
        public event EventHandler<EventArgs> OnAdRewarded = delegate { };
        public event EventHandler<EventArgs> OnAdStarted = delegate { };
        public event EventHandler<EventArgs> OnAdSkipping = delegate { };
        public event EventHandler<EventArgs> OnAdLimited = delegate { };
        private Dictionary<string, bool> ZoneAvailable = new Dictionary<string, bool>();
        private bool isInit;
        /// <summary>
        /// Set once the video being played has paid, so it pays once.
        /// </summary>
        private bool isRewarded;

        public AdcolonyAdapter() { }

        public void CreateAd()
        {
            adcolonyManager = ADCAdManager.Instance;

            //Optional - these will establish delegates to allow you to execute code about your videos based on their state
            ADCAdManager.AddOnVideoStartedMethod(OnVideoStartedAdcolony);
            ADCAdManager.AddOnVideoFinishedMethod(OnVideoFinishedAdcolony);
            ADCAdManager.AddOnVideoFinishedWithInfoMethod(OnVideoFinishedWithInfoAdcolony);
            ADCAdManager.AddOnV4VCResultMethod(OnV4VCResultAdcolony);
            ADCAdManager.AddOnAdAvailabilityChangeMethod(OnAdAvailabilityChangeAdcolony);
        }
        public void CreateInterstitialAd()
        {
        }
        public void CreateRewardAd()
        {
        }

        public bool IsLoaded()
        {
            foreach (var zone in ZoneAvailable)
            {
                if (zone.Value == true)
                    return true;
            }
            return false;
        }

        public bool IsInit()
        {
            return this.isInit;
        }

        public void LoadAd(string adUnitId = "")
        {
            ADCAdManager.Instance.ConfigureADCPlugin();
        }

        public void SwitchGame()
        {
        }

        public void PlayAd()
        {
            isRewarded = false;
            foreach (var zone in ZoneAvailable)
            {
                if (zone.Value == true)
                {
                    ADCAdManager.ShowVideoAdByZoneId(zone.Key, false, false);
                    break;
                }
            }
        }

        void OnVideoStartedAdcolony()
        {
            OnAdStarted(this, EventArgs.Empty);
        }

        /// <summary>
        /// A video that was not shown is a failed show, as in the Unity adapter.
        /// </summary>
        void OnVideoFinishedAdcolony(bool adWasShown)
        {
            if (!adWasShown)
            {
                OnAdLimited(this, EventArgs.Empty);
            }
            else if (!isRewarded)
            {
                isRewarded = true;
                OnAdRewarded(this, EventArgs.Empty);
            }
        }

        void OnVideoFinishedWithInfoAdcolony(AdColonyAd ad)
        {
        }

        void OnV4VCResultAdcolony(bool success, string name, int amount)
        {
            if (success && !isRewarded)
            {
                isRewarded = true;
                OnAdRewarded(this, EventArgs.Empty);
            }
        }

        void OnAdAvailabilityChangeAdcolony(bool avail, string zoneId)
        {
            ZoneAvailable[zoneId] = avail;
            if (avail == true)
            {
                OnAdLoaded(this, EventArgs.Empty);
                this.isInit = true;
            }
        }
    }
#endif
}
