using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tiện ích chung: tạo người chơi máy, định dạng xu, kiểm tra kết nối mạng.
/// </summary>
public static class Util
{
    /// <summary>
    /// Số ảnh đại diện trong AvatarSprites.
    /// </summary>
    private const int SoAvatar = 81;

    /// <summary>
    /// SoNguoiChoi người chơi máy, mỗi người một tên khác nhau từ Names.TiengViet, số xu ngẫu
    /// nhiên theo cấp độ và một ảnh đại diện ngẫu nhiên.
    /// </summary>
    public static List<ThongTinNguoiChoi> RandomNguoiChoi(ThongSoVanBai thongSo)
    {
        var dsNguoiChoi = new List<ThongTinNguoiChoi>();
        for (int i = 0; i < thongSo.SoNguoiChoi; i++)
        {
            dsNguoiChoi.Add(TaoNguoiChoi(dsNguoiChoi, thongSo.Level));
        }
        return dsNguoiChoi;
    }

    /// <summary>
    /// Người chơi máy vào thay ghế viTri, với tên chưa có trên bàn.
    /// </summary>
    public static ThongTinNguoiChoi RandomNguoiChoiMoi(int viTri, List<ThongTinNguoiChoi> dsNguoiChoi, int level)
    {
        return TaoNguoiChoi(dsNguoiChoi, level);
    }

    private static ThongTinNguoiChoi TaoNguoiChoi(List<ThongTinNguoiChoi> dsNguoiChoi, int level)
    {
        string ten;
        do
        {
            ten = Names.TiengViet[UnityEngine.Random.Range(0, Names.TiengViet.Length)];
        } while (dsNguoiChoi.Exists(n => n.Ten == ten));
        return new ThongTinNguoiChoi(LevelManager.RandomMoneyAtLevel(level), ten, UnityEngine.Random.Range(0, SoAvatar));
    }

    /// <summary>
    /// Số xu theo cách hiển thị của game, ví dụ 12000 thành "12.000".
    /// </summary>
    public static string MoneyToString(this long xu)
    {
        return xu.ToString("N0", Const.CultureXu);
    }

    /// <summary>
    /// Báo cho action thiết bị có kết nối mạng hay không.
    /// </summary>
    public static IEnumerator checkInternetConnection(Action<bool> action)
    {
        action(Application.internetReachability != NetworkReachability.NotReachable);
        yield break;
    }
}
