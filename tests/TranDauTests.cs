/*
 * Exercises the Catte card game engine. Whole rounds run through EnviromentTest, the Test
 * component and VanThat, alongside turn pausing, scene teardown and refused human plays. The rule
 * helpers GameRules, TurnManager, LevelManager, Parameters, GameState and Check are checked
 * directly. BanThu subclasses Enviroment only to set its protected state (first player, gục tùng
 * seats and hands) so that the instant-win check runs on chosen cards. Rule tests pass fixed card
 * indices and compare the counts and orderings the engine returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Catte;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// A table whose hands and gục tùng seats a test sets, to reach the rules through Enviroment.
/// </summary>
public class BanThu : Enviroment
{
    /// <summary>
    /// A table with the given seat count, bet 10 and level 0, of the TestAI type.
    /// </summary>
    public BanThu(int soNguoiChoi) : base(new ThongSoVanBai(soNguoiChoi, 10, 0), EnviromentType.TestAI)
    {
    }

    public static void NguoiDiDau(int ghe)
    {
        // The field is static, so the chosen first seat holds for every table built afterwards
        // until it is set again.
        _nguoiChoiDauTien = ghe;
    }

    public void GucTung(params int[] ghe)
    {
        // A fresh array sized to the seat count, so any seat not listed stays false.
        _xacDinhGucTung = new bool[_thongSoVanBai.SoNguoiChoi];
        foreach (int g in ghe) _xacDinhGucTung[g] = true;
    }

    public int NguoiAnTrang(params int[][] bai)
    {
        _danhSachBaiHienTai = bai.Select(b => b.ToList()).ToArray();
        // GameRules is rebuilt over this table after the hands are replaced. KiemTraAnTrang then
        // returns the winning seat, which the tests show as 0 or 1.
        _gameRule = new GameRules(this);
        return KiemTraAnTrang();
    }
}

public class TranDauTests : Canh
{
    [Fact]
    public void ArenaGameEndsAndPaysThePotToItsWinner()
    {
        // Four seats at bet 10. The round ends with one winner at +40 and the other three at -10
        // each.
        var env = new EnviromentTest(new ThongSoVanBai(4, 10, 0));

        Assert.Equal(VanBaiState.KetThuc, Enviroment.TrangThaiVanBai);
        Assert.Equal(4, env.aiXu.Count);
        Assert.Single(env.aiXu.Values, x => x == 40);
        Assert.Equal(3, env.aiXu.Values.Count(x => x == -10));
    }

    [Fact]
    public void TestPlaysEveryGameAndLogsTotalsPerAiClass()
    {
        Test test = Tao<Test>();
        // With soVanChoi at 3, the log must reach round 3 and never round 4. The regex matches a
        // per-AI-class total line.
        Gan(test, "soVanChoi", 3);

        string log = Log(() => { test.gameObject.SetActive(true); EngineLoop.Run(10); });

        Assert.Contains("Ket thuc van 3-", log);
        Assert.DoesNotContain("Ket thuc van 4-", log);
        Assert.Matches(@"\[2\]Catte\.AI\w+:-?\d+:\d+", log);
    }

    [Fact]
    public void HumanRoundTakesTheStakeAndAddsAnyWin()
    {
        // Worked example: 1000 coins minus the 10 stake taken on the deal, with only a positive
        // result added back, so a loss leaves 990.
        var van = new VanThat(1000, 10, 4);
        van.ChoiHet();

        Assert.True(van.KetThuc);
        Assert.Equal(1000 - 10 + Math.Max(0, (long)van.XuThayDoi[0]), ObscuredPrefs.GetLong("playerXu"));
    }

    [Fact]
    public void AtTheTopLevelARoundDealsAndTakesTheStake()
    {
        // 3100000000 is above the 3098600000 that reaches level 10 below. The human is dealt six
        // cards, and the stake is taken even if the round has not ended.
        var van = new VanThat(3100000000, 50000, 4);

        Assert.Equal(6, van.BaiNguoiChoi.Count);
        Assert.Equal(3100000000 - 50000 + (van.KetThuc ? Math.Max(0, (long)van.XuThayDoi[0]) : 0), ObscuredPrefs.GetLong("playerXu"));
    }

    [Fact]
    public void PauseHoldsTheTurnLoopAndResumeGoesOn()
    {
        var van = new VanThat(1000, 10, 4);
        while (van.Cho.Count == 0 && !van.KetThuc) van.NguoiChoiDanh();
        // Plays until the first wait is queued. If the round has already ended, there is nothing
        // left to pause.
        if (van.KetThuc) return;

        // After Pause, the queued action stores a resume callback instead of queuing more, and the
        // turn does not move.
        ActionExt.Raise(van.Env.Action_Pause);
        int luot = van.Env.CurrentTurn;
        van.Cho.Dequeue()();

        Assert.NotNull(van.ChoTiepTuc);
        Assert.Empty(van.Cho);
        Assert.Equal(luot, (int)van.Env.CurrentTurn);

        // Resume followed by the stored callback restarts the loop, so the round plays out to its
        // end.
        ActionExt.Raise(van.Env.Action_Resume);
        van.ChoTiepTuc();
        van.ChoiHet();
        Assert.True(van.KetThuc);
    }

    [Fact]
    public void ASceneChangeEndsTheTableAndItStopsHearingTheGame()
    {
        RealPlay realPlay = Tao<RealPlay>();
        realPlay.gameObject.SetActive(true);
        var van = new VanThat(1000, 10, 4);
        Gan(realPlay, "_enviroment", van.Env);

        // Loading another scene must unsubscribe RealPlay from WaitAction, clear the human hit
        // handler and force the round into KetThuc.
        SceneManager.LoadScene(1);

        Assert.DoesNotContain(GameEvents.WaitAction.GetInvocationList(), d => ReferenceEquals(d.Target, realPlay));
        Assert.Null(GameEvents.RealPlayerHitHandler);
        Assert.Equal(VanBaiState.KetThuc, Enviroment.TrangThaiVanBai);
    }

    [Theory]
    [InlineData(0, ActionHit.Up)]
    [InlineData(1, ActionHit.Danh)]
    public void HumanPlayIsRefusedWhenItBreaksTheRules(int nguoiDiDau, ActionHit cachDanh)
    {
        BanMoi(false);
        VanThat van;
        // Retries until the round survives its queued opening actions.
        do
        {
            // First seat 0 means the human opens onto an empty table, while seat 1 means a card is
            // already down.
            BanThu.NguoiDiDau(nguoiDiDau);
            van = new VanThat(1000, 10, 4);
            while (van.Cho.Count > 0) van.Cho.Dequeue()();
        } while (van.KetThuc);
        int daDanh = van.SoLanDanh;

        // Face down before any card is down, or face up with the card on the table itself,
        // which cannot beat it; the refusal's notice needs the scene's board.
        HitCard h;
        // On an empty table the human's first card is laid face down, which is refused. Otherwise
        // the table's own card is played face up, and it cannot beat itself.
        h.laBai = van.LaBaiCuoi >= 0 ? van.LaBaiCuoi : van.BaiNguoiChoi[0];
        h.actionHit = cachDanh;
        Assert.Equal(nguoiDiDau == 0, van.LaBaiCuoi < 0);
        Assert.Throws<ArgumentException>(() => GameEvents.RealPlayerHitHandler(h));

        // A refused play adds no hit and leaves the turn on the human's seat 0.
        Assert.Equal(daDanh, van.SoLanDanh);
        Assert.Equal(0, (int)van.Env.CurrentTurn);
    }

    [Fact]
    public void LonHonAndCheckListDanhFollowSuitAndRank()
    {
        var rules = new GameRules(null);
        // Any card beats -1, the empty table. With -1, CheckListDanh returns the whole hand
        // unchanged.
        Assert.True(GameRules.LonHon(9, 5));
        Assert.False(GameRules.LonHon(5, 9));
        Assert.False(GameRules.LonHon(10, 5));
        Assert.True(GameRules.LonHon(0, -1));
        Assert.Equal(new List<int> { 13, 21 }, rules.CheckListDanh(9, new List<int> { 1, 5, 13, 14, 21 }));
        Assert.Equal(new List<int> { 1, 2 }, rules.CheckListDanh(-1, new List<int> { 1, 2 }));
    }

    [Fact]
    public void InstantWinKindsAndTheHigherOfTwoOfAKind()
    {
        var rules = new GameRules(null);
        // The first three hands report instant-win kinds 1, 2 and 3, and the last reports -1,
        // meaning none.
        Assert.Equal(1, rules.KiemTraAnTrang(new List<int> { 24, 25, 26, 27, 3, 50 }));
        Assert.Equal(2, rules.KiemTraAnTrang(new List<int> { 0, 4, 8, 28, 40, 48 }));
        Assert.Equal(3, rules.KiemTraAnTrang(new List<int> { 0, 1, 5, 10, 14, 15 }));
        Assert.Equal(-1, rules.KiemTraAnTrang(new List<int> { 0, 5, 10, 15, 16, 19 }));

        var quadLow = new[] { 8, 9, 10, 11, 30, 50 };
        var quadHigh = new[] { 40, 41, 42, 43, 31, 51 };
        // Both hands are kind 1, and soSanhAnTrang rates the second higher. BanThu therefore picks
        // seat 1 in this order and seat 0 when the hands are swapped.
        Assert.True(rules.soSanhAnTrang(quadLow.ToList(), quadHigh.ToList(), 1));
        Assert.Equal(1, new BanThu(2).NguoiAnTrang(quadLow, quadHigh));
        Assert.Equal(0, new BanThu(2).NguoiAnTrang(quadHigh, quadLow));
        Assert.Equal(0, new BanThu(2).NguoiAnTrang(new[] { 2, 6, 14, 30, 42, 50 }, new[] { 1, 5, 13, 29, 41, 49 }));
    }

    [Fact]
    public void PayoutsForGucTungAndFaceDownCards()
    {
        var rules = new GameRules(null);
        // Worked values: gục tùng on {0,1} pays 8 and on {48,49,3} pays 12. Face-down {1,2,3,4}
        // pays 3, and swapping 4 for 48 raises it to 5.
        Assert.Equal(8, rules.TinhXuGucTung(new List<int> { 0, 1 }));
        Assert.Equal(12, rules.TinhXuGucTung(new List<int> { 48, 49, 3 }));
        Assert.Equal(3, rules.TinhXuBaiUp(new List<int> { 1, 2, 3, 4 }));
        Assert.Equal(5, rules.TinhXuBaiUp(new List<int> { 1, 2, 3, 48 }));
    }

    [Fact]
    public void TurnManagerSkipsGucTungSeats()
    {
        var ban = new BanThu(4);
        // With seats 1 and 3 marked gục tùng, play from seat 0 goes to 2 and back to 0.
        // LastTurn(0) gives 2, while GetPrevTurn(0) gives 3.
        ban.GucTung(1, 3);
        var turns = new TurnManager(ban, 4, 0);

        Assert.Equal(2, turns.NextTurn());
        Assert.Equal(0, turns.NextTurn());
        Assert.Equal(2, turns.LastTurn(0));
        Assert.Equal(3, turns.GetPrevTurn(0));
    }

    [Fact]
    public void LevelsFollowCoinThresholds()
    {
        // 5999 is level 0 and 6000 is level 1, so 6000 is the first threshold. 3098600000 reaches
        // level 10.
        Assert.Equal(0, LevelManager.MoneyToLevel(5999));
        Assert.Equal(1, LevelManager.MoneyToLevel(6000));
        Assert.Equal(10, LevelManager.MoneyToLevel(3098600000));

        // 7000 coins is level 1. From 0 this reports a rise to Nghiệp Dư, from 2 a drop, and from
        // 1 nothing.
        ObscuredPrefs.SetLong("playerXu", 7000);
        Assert.Equal("+Nghiệp Dư", LevelManager.CheckLevelUp(0));
        Assert.Equal("-Nghiệp Dư", LevelManager.CheckLevelUp(2));
        Assert.Equal(string.Empty, LevelManager.CheckLevelUp(1));
        // Level 1 offers bets of 50, 100 and 200, and a random fortune at level 1 lies between
        // 6000 and 23200.
        Assert.Equal(new long[] { 50, 100, 200 }, LevelManager.GetMoneyBet());
        long xu = LevelManager.RandomMoneyAtLevel(1);
        Assert.InRange(xu, 6000, 23200);

        LevelManager.NewPlayerReward();
        // The result is 600, so the earlier 7000 is replaced rather than added to.
        Assert.Equal(600, ObscuredPrefs.GetLong("playerXu"));
    }

    [Fact]
    public void RewardsByLevelAndCardValue()
    {
        var p = new Parameters();
        ObscuredPrefs.SetLong("playerXu", 100000);
        // At 100000 coins the dealer salary is 900 and a video pays 1000. The 20k card pays 30000,
        // and a card value of 30000 pays 60000.
        Assert.Equal(900, p.DealerSalary);
        Assert.Equal(1000, p.VideoSalary);
        Assert.Equal(30000, p.GetCardSalary("20k"));
        Assert.Equal(60000, p.GetCardSalary(30000L));
    }

    [Fact]
    public void GameStateHitThenUndo()
    {
        // ListToUlong packs each hand as a bitmask: player 0 holds {0,5} and player 1 holds {7}.
        var st = new GameState(new[] { BitsHandle.ListToUlong(new List<int> { 0, 5 }), BitsHandle.ListToUlong(new List<int> { 7 }) }, 0, 0, 0, 1, 2);

        // Playing 5 face up clears it from player 0, sets bit 5 in m_danh and passes the turn to
        // 1. Undo returns the earlier state with both cards and an empty m_danh.
        st.Hit(ActionHit.Danh, 5, 1, 1, 2);
        Assert.Equal(new List<int> { 0 }, BitsHandle.UlongToList(st.m_statePlayers[0]));
        Assert.True(BitsHandle.IsBitOn(st.m_danh, 5));
        Assert.Equal(1, st.m_player_turn);

        GameState truoc = st.Undo();
        Assert.Equal(new List<int> { 0, 5 }, BitsHandle.UlongToList(truoc.m_statePlayers[0]));
        Assert.Equal(0, truoc.m_player_turn);
        Assert.Equal(0UL, truoc.m_danh);

        st.Hit(ActionHit.Up, 7, 0, 1, 2);
        // Laying 7 face down sets its bit in m_up.
        Assert.True(BitsHandle.IsBitOn(st.m_up, 7));
    }

    [Fact]
    public void CheckValidNamesKindsOfCardSets()
    {
        // checkValid returns a kind code for the set and its stated size. 0 means the set is
        // invalid, as for {4,9} and {40,44,48}.
        var check = new Check();
        Assert.Equal(1, check.checkValid(new ArrayList { 5 }, 1));
        Assert.Equal(2, check.checkValid(new ArrayList { 4, 5 }, 2));
        Assert.Equal(0, check.checkValid(new ArrayList { 4, 9 }, 2));
        Assert.Equal(3, check.checkValid(new ArrayList { 4, 5, 6 }, 3));
        Assert.Equal(4, check.checkValid(new ArrayList { 4, 5, 6, 7 }, 4));
        Assert.Equal(5, check.checkValid(new ArrayList { 0, 4, 8 }, 3));
        Assert.Equal(0, check.checkValid(new ArrayList { 40, 44, 48 }, 3));
        Assert.Equal(15, check.checkValid(new ArrayList { 0, 1, 4, 5, 8, 9 }, 6));
    }
}
