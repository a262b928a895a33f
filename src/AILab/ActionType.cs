/*
 * Declares the thirteen ActionType values in the AILab namespace, numbered from zero in
 * declaration order.
 */
namespace AILab
{
    public enum ActionType
    {
        NguongMo,
        ThoiHang,
        TaoManh,
        NanQua,
        VoDoi,
        KinhNgac,
        Thang,
        AnBai,
        GuiBai,
        HaPhom,
        TaiLuot,
        NghiLau,
        NguNguoi
    }
}
