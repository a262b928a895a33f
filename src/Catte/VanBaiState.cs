namespace Catte
{
    /// <summary>
    /// Trạng thái ván bài
    /// </summary>
    public enum VanBaiState
    {
        PhongCho,
        BatDau,
        ChiaBai,
        DangChoi,
        TamDung,
        KetThuc
    }
}
