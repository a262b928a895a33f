/*
 * Wraps one concrete ad adapter chosen by name and exposes it as a single type that AdVideoManager
 * can hold in a list. CreateAd, LoadAd, PlayAd, SwitchGame and the other calls pass straight to
 * the adapter. AddHandle, run once by the constructor, relays each of the adapter's nine events to
 * this wrapper's own event of the same name. Subscribers therefore attach to the wrapper and never
 * touch the adapter itself.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;

namespace MyAd
{
    public class MyAdNetwork : IAdNetwork, IInterstitialAdNetwork, IRewardAdNetwork
    {
        /// <summary>
        /// All nine events start as empty delegates, so the relays in AddHandle can invoke them
        /// with no subscribers attached.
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

        /// <summary>
        /// Set once in the constructor and never null after it, so every forwarding method calls it
        /// without a check.
        /// </summary>
        IAdNetwork network;
        String Type = "Adcolony";

        /// <summary>
        /// Unknown names fall back to an AdColony adapter, but Type still keeps the name passed in.
        /// The Unity adapter is a component, kept on an object of its own across scenes.
        /// </summary>
        public MyAdNetwork(string typeNetwork)
        {
            switch (typeNetwork)
            {
                case "Adcolony":
                    network = new AdcolonyAdapter();
                    break;

                case "Unity":
                    var unityAd = new UnityEngine.GameObject("UnityAdAdapter");
                    UnityEngine.Object.DontDestroyOnLoad(unityAd);
                    network = unityAd.AddComponent<UnityAdAdapter>();
                    break;
            }

            if(network == null)
            {
                network = new AdcolonyAdapter();
            }
            // Relays are attached here, before any load or play call can reach the adapter, so
            // events it raises from then on reach the wrapper's subscribers.
            AddHandle();
            

            Type = typeNetwork;
        }

        public void CreateAd()
        {
            network.CreateAd();
        }

        public void CreateInterstitialAd()
        {
            network.CreateInterstitialAd();
        }

        public void CreateRewardAd()
        {
            network.CreateRewardAd();
        }

        /// <summary>
        /// AdVideoManager reads this to decide readiness and which network plays.
        /// </summary>
        public bool IsLoaded()
        {
            return network.IsLoaded();
        }

        /// <summary>
        /// The unit id is passed through unchanged, and the adapter decides how to use it.
        /// </summary>
        public void LoadAd(string adUnitId = "")
        {
            network.LoadAd(adUnitId);
        }

        public void SwitchGame()
        {
            network.SwitchGame();
        }

        public void PlayAd()
        {
            network.PlayAd();
        }

        void AddHandle()
        {
            // Each relay invokes this wrapper's event with the adapter's sender and arguments as
            // received, instead of substituting the wrapper.
            network.OnAdLoaded += (object sender, EventArgs args) =>
            {
                OnAdLoaded(sender, args);
            };

            network.OnAdFailedToLoad += (object sender, EventArgs args) =>
            {
                OnAdFailedToLoad(sender, args);
            };

            network.OnAdOpening += (object sender, EventArgs args) =>
            {
                OnAdOpening(sender, args);
            };

            network.OnAdStarted += (object sender, EventArgs args) =>
            {
                OnAdStarted(sender, args);
            };

            network.OnAdRewarded += (object sender, EventArgs args) =>
            {
                OnAdRewarded(sender, args);
            };

            network.OnAdClosed += (object sender, EventArgs args) =>
            {
                OnAdClosed(sender, args);
            };
            network.OnAdLeavingApplication += (object sender, EventArgs args) =>
            {
                OnAdLeavingApplication(sender, args);
            };
            network.OnAdSkipping += (object sender, EventArgs args) =>
            {
                OnAdSkipping(sender, args);
            };
            network.OnAdLimited += (object sender, EventArgs args) =>
            {
                OnAdLimited(sender, args);
            };
        }

        /// <summary>
        /// AdVideoManager.SwitchGame pairs this with IsLoaded to pick networks that are initialized
        /// but hold no loaded ad.
        /// </summary>
        public bool IsInit()
        {
            return network.IsInit();
        }
    }
}
