/*
 * Covers the ad and purchase paths: the ad network adapters, the video ad manager and platform,
 * AdMob gating by top-up total, card purchases and price labels, the end-of-round video offers and
 * the cross-promotion panel. Tests build components with Tao and Moi and set the fields a scene
 * would set. They step the engine loop wherever a reward arrives later. Where a path reaches a
 * notice that needs the scene's board, the test asserts the exception or the logged stack, then
 * checks the state that had already changed before it.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using MyAd;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class QuangCaoTests : Canh
{
    /// <summary>
    /// All three names go through the same create, load and play order.
    /// </summary>
    [Theory]
    [InlineData("Adcolony")]
    [InlineData("Unity")]
    [InlineData("Khac")]
    public void AQueuedNetworkIsLoadedAfterLoadAdAndRewardsWhenPlayed(string ten)
    {
        var network = new MyAdNetwork(ten);
        int thuong = 0, daTai = 0;
        network.OnAdRewarded += (sender, args) => thuong++;
        network.OnAdLoaded += (sender, args) => daTai++;

        network.CreateAd();
        // LoadAd raises OnAdLoaded immediately, with no loop step.
        network.LoadAd();
        Assert.Equal(1, daTai);
        Assert.True(network.IsLoaded());
        Assert.True(network.IsInit());

        // The reward is not raised inside PlayAd; it comes on the next engine step.
        network.PlayAd();
        Assert.Equal(0, thuong);
        EngineLoop.Step();
        Assert.Equal(1, thuong);
    }

    [Fact]
    public void WatchingAVideoPlaysTheFirstLoadedNetworkUpToItsReward()
    {
        AdVideoManager ads = Singleton<AdVideoManager>.Instance;
        // One Step runs before LoadAd, and IsReady then confirms that a network has loaded.
        EngineLoop.Step();
        ads.LoadAd();
        Assert.True(ads.IsReady());
        VideoPlatform platform = Tao<VideoPlatform>();

        platform.PlayVideoAd();

        // The reward opens its notice before the coins are added; the notice needs the scene's
        // board, so the path stops there.
        string loi = Log(EngineLoop.Step);
        // The logged stack shows that the reward travelled from the Adcolony adapter's finish
        // handler into OnRewardedHandle.
        Assert.Contains("AdcolonyAdapter.OnVideoFinishedAdcolony", loi);
        Assert.Contains("AdVideoManager.OnRewardedHandle", loi);
    }

    [Fact]
    public void AdMobDoesNothingAfterATopUp()
    {
        // A non-zero top-up total turns AdMob off, so neither init nor interstitial loading
        // happens, even after ShowBanner.
        ObscuredPrefs.SetLong("soTienNapCard", 50000);
        AdMobManager napRoi = Tao<AdMobManager>();
        napRoi.gameObject.SetActive(true);
        napRoi.ShowBanner();
        Assert.False(napRoi.IsInit());
        Assert.False(napRoi.IsLoadInterstitial());

        ObscuredPrefs.SetLong("soTienNapCard", 0);
        AdMobManager chuaNap = Tao<AdMobManager>();
        chuaNap.gameObject.SetActive(true);
        Assert.True(chuaNap.IsInit());
        Assert.True(chuaNap.IsLoadInterstitial());
        // Showing uses up the loaded interstitial, so LoadInterstitial is needed before the next
        // one.
        chuaNap.ShowInterstitial();
        Assert.False(chuaNap.IsLoadInterstitial());
        chuaNap.LoadInterstitial();
        Assert.True(chuaNap.IsLoadInterstitial());
    }

    [Fact]
    public void ACompletedPurchaseAddsTheCardsReward()
    {
        // Worked values: from 1000 coins, the 20k card adds 30000 for 31000, and the same 30000 is
        // recorded as the top-up total.
        ObscuredPrefs.SetLong("playerXu", 1000);
        CardChargeManager nap = Tao<CardChargeManager>();
        nap.TitleText = Moi<Text>();
        nap.gameObject.SetActive(true);

        // The notice that ends the purchase needs the scene's board.
        Assert.Throws<ArgumentException>(() => nap.PurchaseComplete(new Product(new ProductDefinition("20k"))));

        // The coins were already added when the notice threw, so the reward comes before the
        // notice.
        Assert.Equal(31000, ObscuredPrefs.GetLong("playerXu"));
        Assert.Equal(30000, ObscuredPrefs.GetLong("soTienNapCard"));

        // CardPrice fills its six labels in order with the reward amounts, grouped by thousands
        // with dots.
        CardPrice gia = Tao<CardPrice>();
        gia.Prices = Enumerable.Range(0, 6).Select(i => Moi<Text>()).ToArray();
        gia.gameObject.SetActive(true);
        Assert.Equal(new[] { "+10.000", "+30.000", "+150.000", "+500.000", "+2.000.000", "+10.000.000" }, gia.Prices.Select(t => t.text));
    }

    [Fact]
    public void RoundCoinsDoNotChangeWithoutARewardedVideo()
    {
        // A round at 1000 coins, bet 10 and 3 players is played out, and the coins read afterwards
        // are the baseline.
        var van = new VanThat(1000, 10, 3);
        van.ChoiHet();
        long xu = ObscuredPrefs.GetLong("playerXu");

        // With IsRewarded unset, neither doubling nor the loss waiver changes the coins.
        van.Env.NhanDoiXu();
        van.Env.MienThuaXu();

        Assert.False(VideoPromoteManager.IsRewarded);
        Assert.Equal(xu, ObscuredPrefs.GetLong("playerXu"));
    }

    [Fact]
    public void TwoEndOfRoundOffersWatchedInOneSessionBothPay()
    {
        // The scene's pieces that the offer uses: the sound, Lily, the canvas and the offer.
        AudioManager audio = Tao<AudioManager>();
        // Gan sets the private sound and music sources that the audio component plays through.
        Gan(audio, "soundSource", Moi<AudioSource>());
        Gan(audio, "musicSource", Moi<AudioSource>());
        audio.gameObject.SetActive(true);
        GuidePlay guide = Tao<GuidePlay>();
        guide.objGuide = Moi<Animator>().gameObject;
        guide.objChat = new GameObject("Chat");
        guide.objText = Moi<Text>().gameObject;
        guide.gameObject.SetActive(true);
        VideoPromoteManager promote = Tao<VideoPromoteManager>();
        RealPlay realPlay = promote.gameObject.AddComponent<RealPlay>();
        promote.VideoPrefab = Moi<Button>().gameObject;
        promote.VideoPrefab.AddComponent<Animator>();
        Moi<Text>(promote.VideoPrefab.transform);
        promote.CanvasObj = new GameObject("Canvas");
        // Both at 100, so each ShowEndGamePromote call below must show its offer, as the assertion
        // requires.
        promote.probalityDouble = 100;
        promote.probalityLose = 100;
        promote.gameObject.SetActive(true);
        // The test plays the rounds itself, not through RealPlay's timers.
        GameEvents.WaitAction = null;
        // These are cleared before any VanThat is built, so the handlers VanThat adds afterwards
        // are the only listeners.
        GameEvents.WaitUntilResume = null;
        EngineLoop.Step();
        Singleton<AdVideoManager>.Instance.LoadAd();

        // Two rounds in one session check that the first offer's reward does not stop the second
        // one from paying.
        for (int lan = 0; lan < 2; lan++)
        {
            var van = new VanThat(50000, 1000, 4);
            van.ChoiHet();
            // The offer reads the round through RealPlay's private _enviroment, so it is pointed
            // at this round.
            Gan(realPlay, "_enviroment", van.Env);
            long xu = ObscuredPrefs.GetLong("playerXu");
            long thayDoi = van.XuThayDoi[0];

            // A win offers the doubling and a loss offers the waiver, keyed on the sign of seat
            // 0's change.
            Assert.True(thayDoi > 0 ? promote.ShowEndGamePromoteWin(thayDoi) : promote.ShowEndGamePromoteLose(thayDoi));
            // The last button on the canvas is this offer. Clicking it plays the video, and Run(1)
            // delivers the reward.
            promote.CanvasObj.GetComponentsInChildren<Button>().Last().onClick.Invoke();
            EngineLoop.Run(1);

            Assert.True(VideoPromoteManager.IsRewarded);
            // Worked example: a win of 3000 pays another 3000, while a loss pays a flat 1000.
            Assert.Equal(xu + (thayDoi > 0 ? thayDoi : 1000), ObscuredPrefs.GetLong("playerXu"));
        }
    }

    [Fact]
    public void MyAdsAppShowsOneAppAndOpensItsStorePage()
    {
        MyAdsApp app = Tao<MyAdsApp>();
        app.ListApp = Enumerable.Range(0, 3).Select(i => new GameObject("App" + i)).ToArray();
        app.TienLenText = Moi<Text>();
        app.PhomText = Moi<Text>();
        app.MauBinhText = Moi<Text>();
        app.gameObject.SetActive(true);

        // Only one of the three app objects stays active.
        Assert.Single(app.ListApp, a => a.activeSelf);
        Assert.Equal("Tiến Lên", app.TienLenText.text);
        Assert.Contains("OpenURL: market://details?id=", Log(() => app.OpenApp("phom")));
        Assert.Contains("Analytics: hetXu", Log(AnalyticManager.HetXu));
    }
}
