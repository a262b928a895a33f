using CodeStage.AntiCheat.ObscuredTypes;
using Catte;
using System.Collections.Generic;
using UnityEngine;

public class EnviromentTest : Enviroment
{
    /// <summary>
    /// Khởi tạo
    /// </summary>
    /// <param name="thongSo">Thông số ván bài</param>
    public EnviromentTest(ThongSoVanBai thongSo) : base(thongSo, EnviromentType.TestAI)
    {
        //khởi tạo

        //Khởi tạo chỉ số
        _timeWaitToHit = 0;
        /* Kiểu môi trường */
        _enviromentType = EnviromentType.TestAI;
        /* Tạo người chơi */
        _thongTinNguoiChoi = new List<ThongTinNguoiChoi>();
        // Each AI seat is given a random balance for the level and a fixed value of 10000.
        for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
        {
            _thongTinNguoiChoi.Add(new ThongTinNguoiChoi(LevelManager.RandomMoneyAtLevel(_thongSoVanBai.Level), "AI_" + i, 10000));
        }
        Action_BatDauDanh?.Raise();
    }

    public Dictionary<AIBase, long> aiXu = new Dictionary<AIBase, long>();
    /// <summary>
    /// EnviromentTest vẫn cần tạo AI
    /// </summary>
    protected override void TaoAI()
    {
        base.TaoAI();
    }

    /// <summary>
    /// Chia bài
    /// </summary>
    protected override void ChiaBai()
    {
        // Test rounds move straight from the deal to play without waiting for the deal animation,
        // and they take no stake.
        base.ChiaBai();
        //Điều kiện chia bài
        ChiaXong();
        RunCurrentTurn();
    }
    /// <summary>
    /// Kết thúc ván bài
    /// </summary>
    /// <param name="kieuKetThuc">Kiểu kết thúc ván bài</param>
    /// <param name="nguoiChoiThang">Người chơi thắng</param>
    protected override void KetThucVanBai(KieuKetThuc kieuKetThuc, int nguoiChoiThang)
    {
        base.KetThucVanBai(kieuKetThuc, nguoiChoiThang);
        for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
        {
            // Stores the last round's result for each AI, so a later round replaces the earlier
            // value instead of adding to it.
            aiXu[_danhSachAI[i]] = soXuThayDoi[i];
        }
    }
    /// <summary>
    /// Người chơi khác chạy vòng đánh
    /// </summary>
    protected override void NextTurn()
    {
        base.NextTurn();

        // NextTurn and RunCurrentTurn call each other directly, so a test round runs to its end
        // within a single call stack.
        RunCurrentTurn();
    }
    /// <summary>
    /// Thực thi chuyển lượt người chơi hiện tại
    /// </summary>
    protected override void RunCurrentTurn()
    {
        //kiểm tra trạng thái ván bài
        if (_trangThaiVanBai != VanBaiState.DangChoi)
        {
            return;
        }

        base.RunCurrentTurn();

        NextTurn();
    }
}
