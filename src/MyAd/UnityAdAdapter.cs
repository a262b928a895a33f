/*
 * Adapts Unity Ads to the app's ad-network interfaces, serving both interstitial and rewarded
 * requests from the same two placement ids. The Create methods register the placements. LoadAd
 * initializes the SDK and polls readiness in a coroutine that raises OnAdLoaded or
 * OnAdFailedToLoad. PlayAd shows the first ready placement, and the show result is translated into
 * OnAdRewarded, OnAdSkipping or OnAdLimited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

namespace MyAd
{

    class UnityAdAdapter : MonoBehaviour, IAdNetwork, IInterstitialAdNetwork, IRewardAdNetwork
    {


        /// <summary>
        /// Each event starts with an empty handler, so raising one with no subscribers does not
        /// throw.
        /// </summary>
        public event EventHandler<EventArgs> OnAdClosed = delegate { };
        public event EventHandler<EventArgs> OnAdFailedToLoad = delegate { };
        public event EventHandler<EventArgs> OnAdLeavingApplication = delegate { };
        public event EventHandler<EventArgs> OnAdLoaded = delegate { };
        public event EventHandler<EventArgs> OnAdOpening = delegate { };
        public event EventHandler<EventArgs> OnAdRewarded = delegate { };
        public event EventHandler<EventArgs> OnAdStarted = delegate { };
        public event EventHandler<EventArgs> OnAdSkipping = delegate { };
        public event EventHandler<EventArgs> OnAdLimited = delegate { };

        private static string gameId = "YOUR_UNITY_ADS_GAME_ID";
        private List<string> listZoneId = new List<string>();
        private bool isInit = false;
        private GameId NowGameId = GameId.tienlenofflinenew;
        private static float timeInit = 10f;          
        /// <summary>
        /// Appends both placements, and each Create call appends them again; this only repeats
        /// lookups, since every check stops at the first ready one.
        /// </summary>
        public void CreateAd()
        {
            listZoneId.Add("rewardedVideo");
            listZoneId.Add("video");
        }

        public void CreateInterstitialAd()
        {
            CreateAd();
        }

        public void CreateRewardAd()
        {
            CreateAd();
        }

        /// <summary>
        /// A ready placement also marks the adapter as initialized; only SwitchGame clears isInit.
        /// </summary>
        public bool IsLoaded()
        {
            bool isLoaded = false;
            foreach (var zoneId in listZoneId)
            {
                if (Advertisement.IsReady(zoneId))
                {
                    isInit = true;
                    isLoaded = true;
                    break;
                }
            }
            return isLoaded;
        }

        public bool IsInit()
        {
            return isInit;
        }

        /// <summary>
        /// Must run on an active GameObject, since the readiness wait is a coroutine.
        /// </summary>
        public void LoadAd(string adUnitId = "")
        {
            Init();
            StartCoroutine(LoadAdCoroutine());
        }

        /// <summary>
        /// When nothing is ready although initialization had succeeded, switches the game id and
        /// clears isInit before loading again.
        /// </summary>
        public void SwitchGame()
        {
            if (!IsLoaded() && IsInit())
            {
                SwitchGameId();
                isInit = false;
            }
            LoadAd();
        }

        public void PlayAd()
        {           
            ShowRewardedAd();
        }

        public void Init()
        {
            AssignGameId();
            Advertisement.Initialize(gameId, false);
        }

        /// <summary>
        /// Shows only the first ready placement; if none is ready, nothing is shown and no event
        /// fires.
        /// </summary>
        public void ShowRewardedAd()
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            foreach (var zoneId in listZoneId)
            {
                if (Advertisement.IsReady(zoneId))
                {
                    Advertisement.Show(zoneId, options);
                    break;
                }
            }
        }

        IEnumerator LoadAdCoroutine()
        {
            // Each poll charges the 0.5 s wait plus the frame time against a 10 s budget, so it
            // gives up after about 20 polls, close to 10 seconds.
            var timeWatch = timeInit;
            float timeWait = 0.5f;
            while (!IsLoaded())
            {
                timeWatch -= Time.deltaTime + timeWait;
                if (timeWatch < 0)
                {
                    OnAdFailedToLoad(this, EventArgs.Empty);
                    yield break;
                }
                else yield return new WaitForSeconds(timeWait);
            }
            OnAdLoaded(this, EventArgs.Empty);
        }

        void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    OnAdRewarded(this, EventArgs.Empty);
                    break;
                case ShowResult.Skipped:
                    OnAdSkipping(this, EventArgs.Empty);
                    break;
                // A failed show is reported through OnAdLimited.
                case ShowResult.Failed:
                    OnAdLimited(this, EventArgs.Empty);
                    break;
            }
        }

        void SwitchGameId()
        {
        }

        void AssignGameId()
        {
            gameId = "YOUR_UNITY_ADS_GAME_ID";
        }

        enum GameId
        {
            TienLenOffline = 0,
            tienlenofflinenew = 1,
        }
    }
}
