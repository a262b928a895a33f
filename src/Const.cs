using UnityEngine;
using System;

/// <summary>
/// Shared tuning values for card motion, timing, colours and coin formatting; all are mutable
/// statics, so a change applies to every reader.
/// </summary>
public static class Const
{
    /// <summary>
    /// Bật debug mode
    /// </summary>
    public static bool ThanhDebug = false;
    /// <summary>
    /// Số đơn vị thanh lên xuống cho bài trên tay
    /// </summary>
    public static float UpDownLaBai = 0.3f;
    /// <summary>
    /// Tỷ lệ kích cỡ lá bài khi đánh
    /// </summary>
    public static float ScaleSizeLaBai_DaDanh = 1.7f;
    /// <summary>
    /// Tốc độ nâng hạ lá bày
    /// </summary>
    public static float TimeUpDownLaBai = 0.1f;
    /// <summary>
    /// Thời gian bài di chuyển
    /// </summary>
    public static float ThoiGianBaiDiChuyen = 0.5f;
    /// <summary>
    /// Thời gian chia bài
    /// </summary>
    public static float ThoiGianChiaBai = 0.05f;
    /// <summary>
    /// Thời gian thay đổi xu
    /// </summary>
    public static float TimeChangeXu = 4f;
    /// <summary>
    /// Thời gian emotion hiển thị
    /// </summary>
    public static float ThoiGianEmotion = 3;
    /// <summary>
    /// Màu bôi đen lá bài nhạt
    /// </summary>
    public static Color BoiDenLaBai_Nhat = new Color32(210, 210, 210, 255);
    /// <summary>
    /// Màu bôi đen lá bài đậm
    /// </summary>
    public static Color BoiDenLaBai_Dam = new Color32(100, 100, 100, 255);
    /// <summary>
    /// Màu trong suốt
    /// </summary>
    public static Color MauTrongSuot = new Color32(255, 255, 255, 0);
    /// <summary>
    /// Màu đỏ top xếp hạng
    /// </summary>
    public static Color MauDoXepHang = new Color32(255, 81, 84, 255);
    /// <summary>
    /// Màu xám top xếp hạng
    /// </summary>
    public static Color MauXamXepHang = new Color32(210, 210, 210, 170);
    /// <summary>
    /// Màu lá bài tòm
    /// </summary>
    public static Color MauLaBaiTon = new Color32(255, 255, 200, 255);
    /// <summary>
    /// Cultural xu
    /// </summary>
    public static System.Globalization.CultureInfo CultureXu = System.Globalization.CultureInfo.CreateSpecificCulture("de-DE");
    /// <summary>
    /// Thời gian chờ AI
    /// </summary>
    public static float ThoiGianChoAITuyetDoi = 1f;
    /// <summary>
    /// Returns a new random delay on every read, between half and double the base value; with the
    /// base of 1 second that is 0.5 to 2 seconds.
    /// </summary>
    public static float ThoiGianChoAI { get { return UnityEngine.Random.Range(ThoiGianChoAITuyetDoi / 2f, ThoiGianChoAITuyetDoi * 2f); } }
}
