/*
 * Drives the game's GameSparks manager against a backend seeded by three helpers. ThietBiMoi
 * writes a fresh device id and player into ObscuredPrefs, NguoiChoiKhac registers and saves other
 * players, and KhoiDong creates the manager singleton and runs the engine loop once. Each test
 * seeds first and then starts the manager, so the start-up path reads the saved prefs. The
 * leaderboard and version tests then send their own requests and run the loop again before
 * checking callback results or PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MayChuTests : Canh
{
    /// <summary>
    /// A device the backend has not seen, with a saved player.
    /// </summary>
    private static void ThietBiMoi(string ten, long xu)
    {
        // A new random id in N format (32 hex digits, no dashes) makes this device unknown to the
        // backend, so the first start registers it.
        ObscuredPrefs.SetString("unique", Guid.NewGuid().ToString("N"));
        ObscuredPrefs.SetString("playerName", ten);
        ObscuredPrefs.SetLong("playerXu", xu);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Another player, registered and saved on the backend.
    /// </summary>
    private static void NguoiChoiKhac(string ten, long xu)
    {
        // A random user name makes each call a distinct account. The empty callbacks do not wait
        // for the answers; the loop run in KhoiDong processes them.
        new RegistrationRequest().SetUserName(Guid.NewGuid().ToString("N")).SetPassword("p").SetDisplayName(ten).Send(r => { });
        // Coins travel as text, so 90000000000, which is beyond int range, reaches the backend
        // whole.
        new LogEventRequest().SetEventKey("SAVE_PLAYER").SetEventAttribute("XU", xu.ToString())
            .SetEventAttribute("NAME", ten).SetEventAttribute("AVATAR_ID", "3").Send(r => { });
    }

    /// <summary>
    /// The game starts on this device and runs until the backend has answered all it was asked.
    /// </summary>
    private static GameSparksManager KhoiDong()
    {
        // Getting the instance starts the manager, and one loop run lets the backend's answers
        // arrive before the caller inspects anything.
        GameSparksManager gs = Singleton<GameSparksManager>.Instance;
        EngineLoop.Run(1);
        return gs;
    }

    [Fact]
    public void FirstStartRegistersAndASecondSignsTheSameUserIn()
    {
        ThietBiMoi("Lan", 1234);

        string lanDau = Log(() => KhoiDong());
        // This is the id the first start stored, and it must match the id in the logged "Change my
        // id" line.
        string id = PlayerPrefs.GetString("myId");
        Assert.Contains("Change my id: " + id, lanDau);
        Assert.Contains("Score Posted Successfully", lanDau);
        Assert.True(GS.Authenticated);

        // Reset starts the second launch fresh while the prefs, including myId, remain. The
        // absence of "Change my id" then shows that it signed in with the same user instead of
        // registering again.
        EngineLoop.Reset();
        string lanSau = Log(() => KhoiDong());
        Assert.DoesNotContain("Change my id", lanSau);
        Assert.Contains("Score Posted Successfully", lanSau);
        Assert.Equal(id, PlayerPrefs.GetString("myId"));
        Assert.Equal(id, GameSparksManager.GetMySparksId());
    }

    [Fact]
    public void LeaderboardsRankTheSavedPlayersByCoins()
    {
        // Khoa's 90000000000 and Mai's 500 bracket Lan's 20000, so Lan's row must fall between
        // them on the Top board.
        NguoiChoiKhac("Mai", 500);
        NguoiChoiKhac("Khoa", 90000000000);
        ThietBiMoi("Lan", 20000);
        GameSparksManager gs = KhoiDong();
        SortedDictionary<int, LeaderBoard> top = null, quanhToi = null;

        // Both requests are sent before a single loop run answers them. Each callback only stores
        // its board.
        gs.SyncLeader(TypeLeader.Top, (bang, loai) => top = bang);
        gs.SyncLeader(TypeLeader.MyRank, (bang, loai) => quanhToi = bang);
        EngineLoop.Run(1);

        List<LeaderBoard> hang = top.Values.ToList();
        // Ranks run 1..n with no gaps in dictionary order, and coins never rise going down the
        // list.
        Assert.Equal(Enumerable.Range(1, hang.Count), hang.Select(h => (int)h.Rank));
        Assert.Equal(hang.Select(h => h.ChipPlayer).OrderByDescending(x => x), hang.Select(h => h.ChipPlayer));
        LeaderBoard toi = hang.Single(h => h.UserId == GameSparksManager.GetMySparksId());
        Assert.Equal(20000, toi.ChipPlayer);
        Assert.Equal("Lan", toi.DisplayName);
        Assert.True(hang.IndexOf(hang.First(h => h.DisplayName == "Khoa")) < hang.IndexOf(toi));
        Assert.True(hang.IndexOf(hang.Last(h => h.DisplayName == "Mai")) > hang.IndexOf(toi));
        // The MyRank board must hold the same player at the same rank as the Top board.
        Assert.Contains(quanhToi.Values, h => h.UserId == toi.UserId && h.Rank == toi.Rank);
    }

    [Fact]
    public void AfterAFirstStartTheMyRankBoardKeepsThePlayersOwnRowAtItsRank()
    {
        // The 130 bots hold 5000..5129 coins, all above Lan's 1000, which puts Lan at rank 131.
        for (int i = 0; i < 130; i++)
        {
            NguoiChoiKhac("Bot" + i, 5000 + i);
        }
        ThietBiMoi("Lan", 1000);

        // The scene's rows are not here, so the board's Awake stops at them; the test gives it
        // the rows, and the sync that the sign-in starts fills them.
        LeaderManager bang = Tao<LeaderManager>();
        bang.myRankRange = Moi<Text>();
        bang.connectRequirement = new GameObject("Connect");
        bang.contentGrid = new[] { new GameObject("MyRank"), new GameObject("Top") };
        bang.listRankScroll = new[] { Moi<ScrollRect>(), Moi<ScrollRect>() };
        Log(() => bang.gameObject.SetActive(true));
        GameObject Hang()
        {
            var h = new GameObject("Rank");
            foreach (string ten in new[] { "TextXu", "TextTen" }) Moi<Text>(h.transform).gameObject.name = ten;
            Moi<Image>(h.transform).gameObject.name = "Avatar";
            h.SetActive(false);
            return h;
        }
        // Two sets of 101 hidden rows, indexed by the TypeLeader value, each with TextXu, TextTen
        // and Avatar children. Gan passes them in under the name rankObject.
        GameObject[][] hang = Enumerable.Range(0, 2).Select(b => Enumerable.Range(1, 101).Select(i => Hang()).ToArray()).ToArray();
        Gan(bang, "rankObject", hang);
        Log(() => KhoiDong());

        // Rank 131 lies on the page shown as 101-131. That page has 31 active rows, and the saved
        // MyRank31 entry ends with the player's own id.
        Assert.Equal("(101-131)", bang.myRankRange.text);
        Assert.EndsWith(":" + GameSparksManager.GetMySparksId(), PlayerPrefs.GetString("MyRank31"));
        Assert.Equal(31, hang[(int)TypeLeader.MyRank].Count(h => h.activeSelf));

        // The player climbs to the first page, falls back to the second and climbs again.
        foreach (long xu in new long[] { 100000, 1000, 100000 })
        {
            // 100000 beats every bot and 1000 beats none, so each change moves the player between
            // page one and page two. ChangePlayerInfo plus one loop run resyncs the board.
            ObscuredPrefs.SetLong("playerXu", xu);
            Log(() => { GameEvents.ChangePlayerInfo(); EngineLoop.Run(1); });
        }
        // After the final climb the board shows the full first page of 100 rows.
        Assert.Equal("(1-100)", bang.myRankRange.text);
        Assert.Equal(100, hang[(int)TypeLeader.MyRank].Count(h => h.activeSelf));
    }

    [Fact]
    public void APlayerInTheFirstHundredGetsTheWholeFirstPageAroundHim()
    {
        // The bots hold 1000, 1010, ..., 2290. Lan's 1305 beats the 31 bots from 1000 to 1300 and
        // trails the 99 from 1310 up, which gives rank 100.
        for (int i = 0; i < 130; i++)
        {
            NguoiChoiKhac("Bot" + i, 1000 + 10 * i);
        }
        ThietBiMoi("Lan", 1305);
        GameSparksManager gs = KhoiDong();
        SortedDictionary<int, LeaderBoard> quanhToi = null;

        gs.SyncLeader(TypeLeader.MyRank, (bang, loai) => quanhToi = bang);
        EngineLoop.Run(1);

        // Keys and ranks are exactly 1..100, the whole first page with the player on its last row.
        Assert.Equal(Enumerable.Range(1, 100), quanhToi.Keys);
        Assert.Equal(Enumerable.Range(1, 100), quanhToi.Values.Select(h => (int)h.Rank));
        Assert.Equal(100, quanhToi.Values.Single(h => h.UserId == GameSparksManager.GetMySparksId()).Rank);
    }

    [Fact]
    public void VersionCheckStoresTheVersionsItIsAnswered()
    {
        // These values are the ones the start-up version check must store in PlayerPrefs.
        Environment.SetEnvironmentVariable("GAMESPARKS_NOW_VERSION_ANDROID", "1.2");
        Environment.SetEnvironmentVariable("GAMESPARKS_NOW_VERSION_IOS", "1.3");
        Environment.SetEnvironmentVariable("GAMESPARKS_NEW_FEATURES", "Bàn 8 người");
        ThietBiMoi("Lan", 600);
        GameSparksManager gs = KhoiDong();

        Assert.Equal("1.2", PlayerPrefs.GetString("nowVersionAndroid"));
        Assert.Equal("1.3", PlayerPrefs.GetString("nowVersionIOS"));
        Assert.Equal("Bàn 8 người", PlayerPrefs.GetString("newFeatures"));

        // With the Android version cleared, the check reports failure through its second callback.
        // The other variables are cleared afterwards so that later tests start without them.
        Environment.SetEnvironmentVariable("GAMESPARKS_NOW_VERSION_ANDROID", null);
        bool loi = false;
        gs.CheckUpdateVersion(null, () => loi = true);
        EngineLoop.Run(1);
        Assert.True(loi);
        Environment.SetEnvironmentVariable("GAMESPARKS_NOW_VERSION_IOS", null);
        Environment.SetEnvironmentVariable("GAMESPARKS_NEW_FEATURES", null);
    }
}
