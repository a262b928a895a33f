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
    [Theory]
    [InlineData("Adcolony")]
    [InlineData("Unity")]
    public void AQueuedNetworkIsLoadedAfterLoadAdAndRewardsWhenPlayed(string ten)
    {
        var network = new MyAdNetwork(ten);
        int thuong = 0;
        network.OnAdRewarded += (sender, args) => thuong++;

        network.CreateAd();
        network.LoadAd();
        Assert.True(network.IsLoaded());
        Assert.True(network.IsInit());

        network.PlayAd();
        Assert.Equal(1, thuong);
    }

    [Fact]
    public void WatchingAVideoPlaysTheFirstLoadedNetworkUpToItsReward()
    {
        AdVideoManager ads = Singleton<AdVideoManager>.Instance;
        EngineLoop.Step();
        ads.LoadAd();
        Assert.True(ads.IsReady());
        VideoPlatform platform = Tao<VideoPlatform>();

        // The reward opens its notice before the coins are added; the notice needs the scene's
        // board, so the path stops there.
        var loi = Assert.Throws<ArgumentException>(() => platform.PlayVideoAd());
        Assert.Contains("AdcolonyAdapter.OnVideoFinishedAdcolony", loi.StackTrace);
        Assert.Contains("AdVideoManager.OnRewardedHandle", loi.StackTrace);
    }

    [Fact]
    public void AdMobDoesNothingAfterATopUp()
    {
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
        chuaNap.ShowInterstitial();
        Assert.False(chuaNap.IsLoadInterstitial());
        chuaNap.LoadInterstitial();
        Assert.True(chuaNap.IsLoadInterstitial());
    }

    [Fact]
    public void ACompletedPurchaseAddsTheCardsReward()
    {
        ObscuredPrefs.SetLong("playerXu", 1000);
        CardChargeManager nap = Tao<CardChargeManager>();
        nap.TitleText = Moi<Text>();
        nap.gameObject.SetActive(true);

        // The notice that ends the purchase needs the scene's board.
        Assert.Throws<ArgumentException>(() => nap.PurchaseComplete(new Product(new ProductDefinition("20k"))));

        Assert.Equal(31000, ObscuredPrefs.GetLong("playerXu"));
        Assert.Equal(30000, ObscuredPrefs.GetLong("soTienNapCard"));

        CardPrice gia = Tao<CardPrice>();
        gia.Prices = Enumerable.Range(0, 6).Select(i => Moi<Text>()).ToArray();
        gia.gameObject.SetActive(true);
        Assert.Equal(new[] { "+10.000", "+30.000", "+150.000", "+500.000", "+2.000.000", "+10.000.000" }, gia.Prices.Select(t => t.text));
    }

    [Fact]
    public void RoundCoinsDoNotChangeWithoutARewardedVideo()
    {
        var van = new VanThat(1000, 10, 3);
        van.ChoiHet();
        long xu = ObscuredPrefs.GetLong("playerXu");

        van.Env.NhanDoiXu();
        van.Env.MienThuaXu();

        Assert.False(VideoPromoteManager.IsRewarded);
        Assert.Equal(xu, ObscuredPrefs.GetLong("playerXu"));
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

        Assert.Single(app.ListApp.Where(a => a.activeSelf));
        Assert.Equal("Tiến Lên", app.TienLenText.text);
        Assert.Contains("OpenURL: market://details?id=", Log(() => app.OpenApp("phom")));
        Assert.Contains("Analytics: hetXu", Log(AnalyticManager.HetXu));
    }
}
