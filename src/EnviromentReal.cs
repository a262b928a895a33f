using CodeStage.AntiCheat.ObscuredTypes;
using Catte;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnviromentReal : Enviroment
{
    /// <summary>
    /// Địa chỉ lá bài mà người chơi đánh
    /// </summary>
    private HitCard m_realPlayerHitCard;
    /// <summary>
    /// Tự động đánh
    /// </summary>
    private static bool _autoAI;
    /// <summary>
    /// Thay người chơi 0 bằng AI
    /// </summary>
    private bool _thayNguoiChoi0BangAI = false;
    /// <summary>
    /// Chỉ số van
    /// </summary>
    private int _quanBaiNguoiChoiDanh = Int32.MinValue;
    /// <summary>
    /// index trong listVanBaiDirty
    /// </summary>
    private int _envIndex = 0;
    /// <summary>
    /// Khởi tạo
    /// </summary>
    /// <param name="t">Thông số ván bài</param>
    /// <param name="nc">Danh sách người chơi</param>
    public EnviromentReal(ThongSoVanBai t, List<ThongTinNguoiChoi> nc) : base(t, EnviromentType.RealPlay)
    {
        _thongTinNguoiChoi = new List<ThongTinNguoiChoi>();
        foreach (var item in nc)
        {
            _thongTinNguoiChoi.Add(item);
        }


        

        _timeWaitToHit = Const.ThoiGianChoAI;
        _enviromentType = EnviromentType.RealPlay;

        _envIndex = RealPlay.VanBaiIndex;
        m_realPlayerHitCard.laBai = -1;

        AddHandler();

        GameEvents.BatDauHandler?.Raise(new BatDauEventArgs(_thongSoVanBai, _thongTinNguoiChoi));
    }
    /// <summary>
    /// Thêm handler để nghe những event
    /// </summary>
    private void AddHandler()
    {
        GameEvents.ChiaXongHandler += ChiaXong;
        GameEvents.RealPlayerHitHandler += RealPlayerHit;
        GameEvents.AutoAI += SetAutoAI;
        Action_ForceEnd += ForceEnd;
        Action_Pause += Pause;
        Action_Resume += Resume;
    }

    public void ClearHandler()
    {
        GameEvents.ChiaXongHandler -= ChiaXong;
        GameEvents.RealPlayerHitHandler -= RealPlayerHit;
        GameEvents.AutoAI -= SetAutoAI;
    }
    /// <summary>
    /// Trừ xu cược
    /// </summary>
    private void TruXuCuoc()
    {
        for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
        {
            _thongTinNguoiChoi[i].ThemXu(-_thongSoVanBai.SoTienCuoc);
        }
        ObscuredPrefs.SetLong("playerXu", ObscuredPrefs.GetLong("playerXu") - _thongSoVanBai.SoTienCuoc);
        ObscuredPrefs.Save();
        GameEvents.ChangePlayerInfo?.Raise();
    }
    /// <summary>
    /// Kết thúc ván bài ngay lập tức
    /// </summary>
    private void ForceEnd()
    {
        _trangThaiVanBai = VanBaiState.KetThuc;
    }

    VanBaiState tempState;
    /// <summary>
    /// Tạm dừng khi thoát game
    /// </summary>
    private void Pause()
    {
        tempState = _trangThaiVanBai;
        _trangThaiVanBai = VanBaiState.TamDung;
    }
    /// <summary>
    /// Tiếp tục khi resume game
    /// </summary>
    private void Resume()
    {
        _trangThaiVanBai = tempState;
    }

    /// <summary>
    /// Set auto đánh
    /// </summary>
    private void SetAutoAI(bool b)
    {
        _autoAI = b;

        if (_autoAI)
        {
            if (CurrentTurn == (int)PlayerTurn.Turn1)
            {
                if (_trangThaiVanBai == VanBaiState.DangChoi)
                {
                    RealPlayerHit(ChonBai());
                }
            }
        }
    }
    /// <summary>
    /// RealPlay vẫn cần tạo AI
    /// </summary>
    protected override void TaoAI()
    {
        base.TaoAI();
    }

    /// <summary>
    /// Nhận lệnh lá bài người chơi, từ UI lá bài real player đánh
    /// </summary>
    private void RealPlayerHit(HitCard hitCard)
    {
        //bắt đầu đánh bài
        if (CurrentTurn == (int)PlayerTurn.Turn1 )//không phải là người nên k nhận
        {
            // A card is taken only when none is pending from this turn and this round's index is
            // not marked dirty, so a second tap before the turn runs is ignored.
            if (m_realPlayerHitCard.laBai < 0 && !RealPlay.IsVanBaiDirty(_envIndex))
            {
                if (hitCard.actionHit == ActionHit.Up)
                {
                    // Playing face-down is allowed only after some card has already been played
                    // this round; a negative last card means nothing has been played yet.
                    if (_laBaiDanhCuoiCung >= 0)
                    {
                        m_realPlayerHitCard = hitCard;
                        RunCurrentTurn();
                        LogDebug.Log("RealPlayerHit: " + hitCard.laBai);
                    } else
                    {
                        NotiBoard.FadeText("Không được phép úp");
                        return;
                    }
                } else
                {
                    // Any action other than a normal play passes; a normal play must beat the last
                    // card according to GameRules.LonHon.
                    if (hitCard.actionHit != ActionHit.Danh || GameRules.LonHon(hitCard.laBai, _laBaiDanhCuoiCung)) {
                        // giữ hitCard lại, đừng raise, RealPlayerHit() vẫn chưa được return nên câu lệnh debug vẫn chạy ...                
                        m_realPlayerHitCard = hitCard;
                        RunCurrentTurn();
                        LogDebug.Log("RealPlayerHit: " + hitCard.laBai);
                    } else
                    {
                        NotiBoard.FadeText("Lá bài đánh phải đúng chất và lớn hơn lá " + GameRules.GetName(_laBaiDanhCuoiCung, false));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Chia bài
    /// </summary>
    protected override void ChiaBai()
    {
        base.ChiaBai();

        for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
        {
            _danhSachBaiHienTai[i] = _gameRule.XepBai(_danhSachBaiHienTai[i]);
            GameEvents.ChiaBaiHandler?.Raise(new ChiaBaiEventArgs(i, _danhSachBaiHienTai[i]));
        }
    }

    /// <summary>
    /// Điều kiện trước khi chạy vòng đánh
    /// </summary>
    protected override void ChiaXong()
    {
        base.ChiaXong();

        // The stake is taken only once the deal finishes, from every seat's in-game coins, but
        // only one stake is taken from the saved player balance.
        TruXuCuoc();

        // When the human's seat leads, the game waits for input unless auto-play is on.
        if (CurrentTurn != (int)PlayerTurn.Turn1 || _autoAI)
        {
            RunCurrentTurn();
        }

        GameEvents.SwitchTurnHandler?.Raise((int)CurrentTurn);
    }
    /// <summary>
    /// Người chơi khác chạy vòng đánh
    /// </summary>
    protected override void NextTurn()
    {
        // Stops the turn loop as soon as this round's index is marked dirty, so a discarded round
        // never advances.
        if (RealPlay.IsVanBaiDirty(_envIndex))
            return;


        //trường hợp đang tạm dừng
        if (_trangThaiVanBai == VanBaiState.TamDung)
        {
            // While paused, the next turn is queued to run again after resume instead of being
            // dropped.
            GameEvents.WaitUntilResume?.Raise(NextTurn);
            return;
        }

        bool delay = false;
        // The check is made before base.NextTurn moves the turn, so that the turn after the last
        // seat of a round gets the extra AI delay.
        if (CurrentTurn == _LastTurn)
            delay = true;

        base.NextTurn();

        if (CurrentTurn == _FirstTurn)
        {
            GameEvents.SwitchRoundHandler?.Raise(_PassedTurn);
        }

        if (delay)
        {
            GameEvents.WaitAction?.Raise(RunCurrentTurn, Const.ThoiGianChoAI);
        }
        else
        {
            RunCurrentTurn();
        }
    }
    /// <summary>
    /// Thực thi chuyển lượt người chơi hiện tại
    /// </summary>
    protected override void RunCurrentTurn()
    {
        //kiểm tra trạng thái ván bài
        if (!((_trangThaiVanBai == VanBaiState.DangChoi) || (_trangThaiVanBai == VanBaiState.TamDung)))
        {
            return;
        }

        //Ngay lượt thì thôi
        if (RealPlay.IsVanBaiDirty(_envIndex))
            return;

        LogDebug.Log(_envIndex.ToString() + ". " + _PassedTurn + ". Den luot nguoi choi: " + CurrentTurn);

        GameEvents.SwitchTurnHandler?.Raise((int)CurrentTurn);
        // The base turn runs for AI seats, under auto-play, or once the human has chosen a card;
        // otherwise this only signals that the human's turn has started.
        if ((CurrentTurn != (int)PlayerTurn.Turn1 || _autoAI || m_realPlayerHitCard.laBai >= 0) )
        {
            base.RunCurrentTurn();
            if (CurrentTurn == (int)PlayerTurn.Turn1) //gọi lại cho GS vẽ viền
            {
                GameEvents.SwitchTurnHandler?.Raise(_turnManager.GetNextTurn());
            }
            GameEvents.WaitAction?.Raise(NextTurn, Const.ThoiGianChoAI);
        }
        // Clears the pending card after every pass so the same human play cannot be taken twice.
        m_realPlayerHitCard.laBai = -1;
    }
    protected override HitCard ChonBai()
    {
        if (!_autoAI)
        {
            if (CurrentTurn == (int)PlayerTurn.Turn1)
            {
                // Returns the human's card only when one is pending; otherwise, and always under
                // auto-play, the AI choice from the base class is used.
                if (m_realPlayerHitCard.laBai >= 0)
                {
                    return m_realPlayerHitCard;
                }
            }
        }
        
        return base.ChonBai();
    }
    /// <summary>
    /// Người chơi danh bài
    /// </summary>
    /// <param name="indexPlayer"></param>
    /// <param name="laBai"></param>
    protected override void NguoiChoiDanhBai(int indexPlayer, HitCard hitCardCommand)
    {
        base.NguoiChoiDanhBai(indexPlayer, hitCardCommand);
        //raise
        GameEvents.DanhBaiHandler?.Raise(indexPlayer, hitCardCommand);
    }
    protected override void AnTon(int indexPlayer)
    {
        //ăn tồn
        base.AnTon(indexPlayer);

        // Unlike the other raises, this one has no null check, so it throws if no handler is
        // attached.
        GameEvents.AnTonHandler.Raise(indexPlayer, _laBaiDanhCuoiCung);
    }

    protected override bool XacDinhGucTung(int indexP)
    {
        bool d = base.XacDinhGucTung(indexP);

        if (d)
        {
            GameEvents.GucTungHandler?.Raise(indexP);
        }
        return d;
    }
    /// <summary>
    /// Kết thúc ván bài
    /// </summary>
    /// <param name="kieuKetThuc">Kiểu kết thúc ván bài</param>
    /// <param name="nguoiChoiThang">Người chơi thắng</param>
    protected override void KetThucVanBai(KieuKetThuc kieuKetThuc, int nguoiChoiThang)
    {
        base.KetThucVanBai(kieuKetThuc, nguoiChoiThang);

        // Rank 1 goes to the winner, -1 to a player flagged by _xacDinhGucTung, and 2 to everyone
        // else.
        int[] xepHang = new int[_thongSoVanBai.SoNguoiChoi];
        for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
        {
            if (i != nguoiChoiThang)
            {
                if (_xacDinhGucTung[i])
                {
                    xepHang[i] = -1;
                }
                else
                {
                    xepHang[i] = 2;
                }
            }
        }
        xepHang[nguoiChoiThang] = 1;
        GameEvents.KetThucHandler?.Raise(kieuKetThuc, soXuThayDoi, xepHang);
    }

    /// <summary>
    /// Tính xu
    /// </summary>
    /// <param name="ListXu"></param>
    /// <param name="winner"></param>
    protected override void TinhXu(int[] ListXu, int winner)
    {
        base.TinhXu(ListXu, winner);
        // Only a positive result for seat 0 is added to the saved balance, because the stake was
        // already taken when the deal finished.
        if (soXuThayDoi[0] > 0)
        {
            ObscuredPrefs.SetLong("playerXu", ObscuredPrefs.GetLong("playerXu") + soXuThayDoi[0]);
            ObscuredPrefs.Save();
            GameEvents.ChangePlayerInfo?.Raise();
        }
    }

    /// <summary>
    /// Gives seat 0 its stake back only after a rewarded video; the key is then re-randomized,
    /// which leaves the stored value the same.
    /// </summary>
    public void MienThuaXu()
    {
        if (!VideoPromoteManager.IsRewarded)
        {
            return;
        }

        _thongTinNguoiChoi[0].ThemXu(_thongSoVanBai.SoTienCuoc);
        ObscuredPrefs.SetLong("playerXu", ObscuredPrefs.GetLong("playerXu") + _thongSoVanBai.SoTienCuoc);
        ObscuredPrefs.Save();
        GameEvents.ChangePlayerInfo?.Raise();

        soXuThayDoi[0].RandomizeCryptoKey();
    }
    /// <summary>
    /// Adds the round's result for seat 0 a second time, so a win of 500 becomes 1000 in total;
    /// this runs only after a rewarded video.
    /// </summary>
    public void NhanDoiXu()
    {
        if (!VideoPromoteManager.IsRewarded)
        {
            return;
        }
        _thongTinNguoiChoi[0].ThemXu(soXuThayDoi[0]);
        ObscuredPrefs.SetLong("playerXu", ObscuredPrefs.GetLong("playerXu") + soXuThayDoi[0]);
        ObscuredPrefs.Save();
        GameEvents.ChangePlayerInfo?.Raise();

        soXuThayDoi[0].RandomizeCryptoKey();

        LogDebug.Log("Nhan doi xu enviroment!");
    }


    public Action Action_Pause;
    public Action Action_ForceEnd;
    public Action Action_Resume;
}
