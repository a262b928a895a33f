using CodeStage.AntiCheat.ObscuredTypes;
using Catte;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Event mới bắt đầu
/// </summary>
public class BatDauEventArgs : EventArgs
{
    /// <summary>
    /// Thông số ván bài
    /// </summary>
    ThongSoVanBai m_vanBai;
    /// <summary>
    /// Danh sách người chơi trong ván bài
    /// </summary>
    ThongTinNguoiChoi[] m_nguoiChois;
    /// <summary>
    /// Khởi tạo event mới bắt đầu
    /// </summary>
    /// <param name="vanBai">Thông số ván bài</param>
    /// <param name="nguoiChoi">Danh sách người chơi</param>
    public BatDauEventArgs(ThongSoVanBai vanBai, List<ThongTinNguoiChoi> nguoiChoi)
    {
        m_vanBai = vanBai;
        // The player list is copied into an array, so handlers see the players as they were when
        // the event was raised.
        m_nguoiChois = nguoiChoi.ToArray();
    }
    /// <summary>
    /// Thông số ván bài
    /// </summary>
    public ThongSoVanBai VanBai { get { return m_vanBai; } }
    /// <summary>
    /// Danh sách người chơi
    /// </summary>
    public ThongTinNguoiChoi[] NguoiChoi { get { return m_nguoiChois; } }
}
/// <summary>
/// Event chia bài
/// </summary>
public class ChiaBaiEventArgs : EventArgs
{
    /// <summary>
    /// Chỉ số người chơi
    /// </summary>
    private int _playerIndex;
    /// <summary>
    /// Danh sách quân bài
    /// </summary>
    private int[] _danhSachQuanBai;
    /// <summary>
    /// Khởi tạo event chia bài
    /// </summary>
    /// <param name="p">Chỉ số người chơi</param>
    /// <param name="d">Danh sách quân bài</param>
    public ChiaBaiEventArgs(int p, List<int> d)
    {
        _playerIndex = p;
        // The hand is copied into an array; the caller's list is not shared with handlers.
        _danhSachQuanBai = d.ToArray();
    }
    /// <summary>
    /// Chỉ số người chơi
    /// </summary>
    public int PlayerIndex { get { return _playerIndex; } }
    /// <summary>
    /// Danh sách quân bài
    /// </summary>
    public int[] DanhSachQuanBai { get { return _danhSachQuanBai; } }
}
/// <summary>
/// Event đánh bài
/// </summary>
public class HitCardEventArgs : EventArgs
{
    /// <summary>
    /// Chỉ số người chơi
    /// </summary>
    private int _playerIndex;
    /// <summary>
    /// Lá bài đánh
    /// </summary>
    private int _laBai;
    /// <summary>
    /// Khởi tạo event đánh bài
    /// </summary>
    /// <param name="p">Chỉ số người chơi</param>
    /// <param name="l">Lá bài đánh</param>
    public HitCardEventArgs(int p, int l)
    {
        _playerIndex = p;
        _laBai = l;
    }
    /// <summary>
    /// Chỉ số người chơi
    /// </summary>
    public int PlayerIndex { get { return _playerIndex; } }
    /// <summary>
    /// Lá bài đánh
    /// </summary>
    public int LaBai { get { return _laBai; } }
}
/// <summary>
/// Event số xu thay đổi
/// </summary>
public class ThayDoiXuEventArgs : EventArgs
{
    /// <summary>
    /// Danh sách số xu mỗi người, sym
    /// </summary>
    private List<ObscuredLong> _soXuThayDoi;
    /// <summary>
    /// Khởi tạo event số xu thay đổi
    /// </summary>
    /// <param name="s">Danh sách số xu, +++-</param>
    public ThayDoiXuEventArgs(List<ObscuredLong> s)
    {
        // This holds a reference to the caller's list, not a copy, so later changes to that list
        // are visible to handlers.
        _soXuThayDoi = s;
    }
    /// <summary>
    /// Danh sách số xu mỗi người, sym
    /// </summary>
    public List<ObscuredLong> SoXuThayDoi { get { return _soXuThayDoi; } }
}
/// <summary>
/// Event kết thúc ván bài
/// </summary>
public class KetThucVanEventArgs : EventArgs
{
    /// <summary>
    /// Kiểu kết thúc ván bài
    /// </summary>
    private KieuKetThuc _kieuKetThuc;
    /// <summary>
    /// Danh sách xu mỗi người, sym
    /// </summary>
    private List<ObscuredLong> _soXuThayDoi;
    /// <summary>
    /// Danh sách xếp hạng người chơi <> hạng
    /// </summary>
    Dictionary<int, int> _danhSachXepHang;
    /// <summary>
    /// Khởi tạo event kết thúc ván bài
    /// </summary>
    /// <param name="k">Kiểu kết thúc ván bài</param>
    /// <param name="s">Danh sách xu mỗi người, sym</param>
    public KetThucVanEventArgs(KieuKetThuc k, List<ObscuredLong> s, Dictionary<int, int> d)
    {
        _kieuKetThuc = k;
        _soXuThayDoi = s;
        // The coin list and the rank dictionary are stored by reference, not copied.
        _danhSachXepHang = d;
    }
    /// <summary>
    /// Kiểu kết thúc ván bài
    /// </summary>
    public KieuKetThuc KieuKetThuc { get { return _kieuKetThuc; } }
    /// <summary>
    /// Danh sách xu mỗi người, sym
    /// </summary>
    public List<ObscuredLong> SoXuThayDoi { get { return _soXuThayDoi; } }
    /// <summary>
    /// Danh sách xếp hạng người chơi <> hạng
    /// </summary>
    public Dictionary<int, int> DanhSachXepHang { get { return _danhSachXepHang; } }
}
/// <summary>
/// Holds only the index of the seat being waited on.
/// </summary>
public class WaitForPlayerEventArgs : EventArgs
{
    private int _playerIndex;
    public WaitForPlayerEventArgs(int p)
    {
        _playerIndex = p;
    }
    public int PlayerIndex { get { return _playerIndex; } }
}
/// <summary>
/// Holds only the index of the seat whose turn begins.
/// </summary>
public class DoiLuotEventArgs : EventArgs
{
    private int _playerIndex;
    public DoiLuotEventArgs(int p)
    {
        _playerIndex = p;
    }
    public int PlayerIndex { get { return _playerIndex; } }
}
