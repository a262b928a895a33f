/*
 * Holds static delegate fields that game parts assign and invoke to pass events to one another.
 * Each field is null until a handler is assigned or added, and invoking a null delegate throws, so
 * callers need a null check. WaitAction takes a callback plus a float, while WaitUntilResume takes
 * only a callback.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public static class GameEvents
{
    public static System.Action ChiaXongHandler;
    public static System.Action<System.Action, float> WaitAction;
    public static System.Action<System.Action> WaitUntilResume;

    public static System.Action<BatDauEventArgs> BatDauHandler;
    public static System.Action<ChiaBaiEventArgs> ChiaBaiHandler;
    public static System.Action<Catte.HitCard> RealPlayerHitHandler;
    public static System.Action<KieuKetThuc, ObscuredLong[], int[]> KetThucHandler;
    public static System.Action<int> SwitchTurnHandler;
    public static System.Action<int> SwitchRoundHandler;
    public static System.Action<int, int> AnTonHandler;
    public static System.Action<int> GucTungHandler;
    public static System.Action<int, Catte.HitCard> DanhBaiHandler;

    public static System.Action<bool> AutoAI;

    public static System.Action ChangePlayerInfo;
}
