using System;

namespace MyAd
{
    /// <summary>
    /// Một mạng quảng cáo: các sự kiện kết quả và các lệnh tạo, tải, phát.
    /// </summary>
    public interface IAdNetwork : IInterstitialAdNetwork, IRewardAdNetwork
    {
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdLeavingApplication;
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdRewarded;
        event EventHandler<EventArgs> OnAdStarted;
        event EventHandler<EventArgs> OnAdSkipping;
        event EventHandler<EventArgs> OnAdLimited;

        /// <summary>
        /// CreateInterstitialAd and CreateRewardAd come from the base interfaces, so an implementer
        /// supplies all three create calls.
        /// </summary>
        void CreateAd();
        bool IsLoaded();
        bool IsInit();
        void LoadAd(string adUnitId = "");
        void SwitchGame();
        void PlayAd();
    }

    public interface IInterstitialAdNetwork
    {
        void CreateInterstitialAd();
    }

    public interface IRewardAdNetwork
    {
        void CreateRewardAd();
    }
}
