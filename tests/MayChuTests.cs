using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine;
using Xunit;

public class MayChuTests : Canh
{
    /// <summary>
    /// A device the backend has not seen, with a saved player.
    /// </summary>
    private static void ThietBiMoi(string ten, long xu)
    {
        ObscuredPrefs.SetString("unique", Guid.NewGuid().ToString("N"));
        ObscuredPrefs.SetString("playerName", ten);
        ObscuredPrefs.SetLong("playerXu", xu);
        ObscuredPrefs.Save();
    }

    [Fact]
    public void FirstStartRegistersAndASecondSignsTheSameUserIn()
    {
        ThietBiMoi("Lan", 1234);

        string lanDau = Log(() => { var gs = Singleton<GameSparksManager>.Instance; });
        string id = PlayerPrefs.GetString("myId");
        Assert.Contains("Change my id: " + id, lanDau);
        Assert.Contains("Score Posted Successfully", lanDau);
        Assert.True(GS.Authenticated);

        EngineLoop.Reset();
        string lanSau = Log(() => { var gs = Singleton<GameSparksManager>.Instance; });
        Assert.DoesNotContain("Change my id", lanSau);
        Assert.Contains("Score Posted Successfully", lanSau);
        Assert.Equal(id, PlayerPrefs.GetString("myId"));
        Assert.Equal(id, GameSparksManager.GetMySparksId());
    }

    [Fact]
    public void LeaderboardsRankTheSavedPlayersByCoins()
    {
        foreach (var nguoi in new[] { Tuple.Create("Mai", 500L), Tuple.Create("Khoa", 90000000000L) })
        {
            new RegistrationRequest().SetUserName(Guid.NewGuid().ToString("N")).SetPassword("p").SetDisplayName(nguoi.Item1).Send(r => { });
            new LogEventRequest().SetEventKey("SAVE_PLAYER").SetEventAttribute("XU", nguoi.Item2.ToString())
                .SetEventAttribute("NAME", nguoi.Item1).SetEventAttribute("AVATAR_ID", "3").Send(r => { });
        }
        ThietBiMoi("Lan", 20000);
        GameSparksManager gs = Singleton<GameSparksManager>.Instance;
        SortedDictionary<int, LeaderBoard> top = null, quanhToi = null;

        gs.SyncLeader(TypeLeader.Top, (bang, loai) => top = bang);
        gs.SyncLeader(TypeLeader.MyRank, (bang, loai) => quanhToi = bang);

        List<LeaderBoard> hang = top.Values.ToList();
        Assert.Equal(Enumerable.Range(1, hang.Count), hang.Select(h => (int)h.Rank));
        Assert.Equal(hang.Select(h => h.ChipPlayer).OrderByDescending(x => x), hang.Select(h => h.ChipPlayer));
        LeaderBoard toi = hang.Single(h => h.UserId == GameSparksManager.GetMySparksId());
        Assert.Equal(20000, toi.ChipPlayer);
        Assert.Equal("Lan", toi.DisplayName);
        Assert.True(hang.IndexOf(hang.First(h => h.DisplayName == "Khoa")) < hang.IndexOf(toi));
        Assert.True(hang.IndexOf(hang.Last(h => h.DisplayName == "Mai")) > hang.IndexOf(toi));
        Assert.Contains(quanhToi.Values, h => h.UserId == toi.UserId && h.Rank == toi.Rank);
    }

    [Fact]
    public void VersionCheckStoresTheVersionsItIsAnswered()
    {
        Environment.SetEnvironmentVariable("GAMESPARKS_NOW_VERSION_ANDROID", "1.2");
        Environment.SetEnvironmentVariable("GAMESPARKS_NOW_VERSION_IOS", "1.3");
        Environment.SetEnvironmentVariable("GAMESPARKS_NEW_FEATURES", "Bàn 8 người");
        ThietBiMoi("Lan", 600);
        GameSparksManager gs = Singleton<GameSparksManager>.Instance;

        Assert.Equal("1.2", PlayerPrefs.GetString("nowVersionAndroid"));
        Assert.Equal("1.3", PlayerPrefs.GetString("nowVersionIOS"));
        Assert.Equal("Bàn 8 người", PlayerPrefs.GetString("newFeatures"));

        Environment.SetEnvironmentVariable("GAMESPARKS_NOW_VERSION_ANDROID", null);
        bool loi = false;
        gs.CheckUpdateVersion(null, () => loi = true);
        Assert.True(loi);
        Environment.SetEnvironmentVariable("GAMESPARKS_NOW_VERSION_IOS", null);
        Environment.SetEnvironmentVariable("GAMESPARKS_NEW_FEATURES", null);
    }
}
