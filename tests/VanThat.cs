using System;
using System.Collections.Generic;
using System.Linq;
using Catte;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One round at the table with the human seat, built as RealPlay builds it. The test does the
/// view's part only: it raises ChiaXongHandler after the deal, runs each WaitAction in turn and
/// answers the human's turns through RealPlayerHitHandler.
/// </summary>
public class VanThat
{
    public EnviromentReal Env;
    public List<int> BaiNguoiChoi = new List<int>();
    public int LaBaiCuoi = -1;
    public int SoLanDanh;
    public bool KetThuc;
    public ObscuredLong[] XuThayDoi;
    public Queue<Action> Cho = new Queue<Action>();
    public Action ChoTiepTuc;
    private static EnviromentReal _vanTruoc;

    /// <summary>
    /// The player's coins, bet and player count are saved first, as the menu and PopupTaoBan do.
    /// </summary>
    public VanThat(long xu, long cuoc, int soNguoiChoi)
    {
        // As in RealPlay.Play, the previous round is ended and stops hearing the table.
        if (_vanTruoc != null)
        {
            ActionExt.Raise(_vanTruoc.Action_ForceEnd);
            _vanTruoc.ClearHandler();
        }
        ObscuredPrefs.SetLong("playerXu", xu);
        ObscuredPrefs.SetLong("moneyBet", cuoc);
        ObscuredPrefs.SetInt("soNguoiChoi", soNguoiChoi);
        var thongSo = new ThongSoVanBai(ObscuredPrefs.GetInt("soNguoiChoi", 6), ObscuredPrefs.GetLong("moneyBet"), LevelManager.MoneyToLevel());
        var nguoiChoi = new List<ThongTinNguoiChoi>();
        nguoiChoi.Add(new ThongTinNguoiChoi(ObscuredPrefs.GetLong("playerXu"), ObscuredPrefs.GetString("playerName"), ObscuredPrefs.GetInt("idAvatar")));
        nguoiChoi.AddRange(Util.RandomNguoiChoi(thongSo));
        nguoiChoi.RemoveAt(nguoiChoi.Count - 1);

        GameEvents.ChiaBaiHandler += e => { if (e.PlayerIndex == 0) BaiNguoiChoi.AddRange(e.DanhSachQuanBai); };
        GameEvents.WaitAction += (action, time) => Cho.Enqueue(action);
        GameEvents.WaitUntilResume += action => ChoTiepTuc = action;
        GameEvents.DanhBaiHandler += (p, h) =>
        {
            SoLanDanh++;
            if (p == 0) BaiNguoiChoi.Remove(h.laBai);
            if (h.actionHit != ActionHit.Up && GameRules.LonHon(h.laBai, LaBaiCuoi)) LaBaiCuoi = h.laBai;
        };
        GameEvents.AnTonHandler += (p, laBai) => LaBaiCuoi = -1;
        GameEvents.KetThucHandler += (kieu, xu, xepHang) => { KetThuc = true; XuThayDoi = xu; };

        Env = new EnviromentReal(thongSo, nguoiChoi);
        _vanTruoc = Env;
        ActionExt.Raise(Env.Action_BatDauDanh);
        GameEvents.ChiaXongHandler();
    }

    /// <summary>
    /// The human plays the highest card that beats the table, or lays the lowest face down.
    /// </summary>
    public void NguoiChoiDanh()
    {
        HitCard h;
        List<int> hon = BaiNguoiChoi.Where(c => GameRules.LonHon(c, LaBaiCuoi)).ToList();
        h.laBai = hon.Count > 0 ? hon.Max() : BaiNguoiChoi.Min();
        h.actionHit = hon.Count > 0 ? ActionHit.Danh : ActionHit.Up;
        GameEvents.RealPlayerHitHandler(h);
    }

    /// <summary>
    /// Runs waiting actions, answering the human whenever nothing else is left, until KetThuc.
    /// </summary>
    public void ChoiHet()
    {
        for (int i = 0; i < 1000 && !KetThuc; i++)
        {
            if (Cho.Count > 0) Cho.Dequeue()();
            else NguoiChoiDanh();
        }
    }
}
