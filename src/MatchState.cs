/*
 * Lists twelve match states in declaration order, with ChiaBai at zero.
 */
using UnityEngine;

public enum MatchState
{
    ChiaBai,
    BatDauVan,
    ChoNguoiKhac,
    ChoBocAn,
    Boc,
    An,
    Danh,
    DanhXong,
    Ha,
    HaXong,
    Gui,
    KetThuc
}
