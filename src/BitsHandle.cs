using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Helpers for treating a ulong as a set of bit indices from 0 to 63.
/// </summary>
public class BitsHandle
{
    /// <summary>
    /// ulong chua cac gia tri so hoc, thu tu chi so bit
    /// </summary>
    public static ulong Invalid;

    /// <summary>
    /// 4,8,16,32,64 => so khong lon qua 64
    /// </summary>
    public static ulong ListToUlong(List<int> list)
    {
        // Starts from Invalid, so any bits already set in it carry into the result.
        ulong tempL = Invalid;
        foreach (var item in list)
        {
            // C# masks a ulong shift count to its low six bits, so index 64 sets bit 0 and 65 sets
            // bit 1.
            tempL |= 1UL << item;
        }

        return tempL;
    }
    /// <summary>
    /// Returns the set bits in ascending order; for example mark 10 gives [1, 3].
    /// </summary>
    public static List<int> UlongToList(ulong mark)
    {
        var list = new List<int>();
        var temp = Invalid;
        for (int i = 0; i < 64; ++i)
        {
            temp = mark & (1UL << i);
            if (temp == (1UL << i))
                list.Add(i);
        }

        return list;
    }

    /// <summary>
    /// bat tat bit
    /// </summary>
    public static bool IsBitOn(ulong mark, byte bitIndex)
    {
        ulong temp = mark & (1UL << bitIndex);
        return temp == (1UL << bitIndex);
    }

    //turn bit on
    public static ulong TurnBitOn(ulong mark, byte bitIndex)
    {
        mark |= 1UL << bitIndex;
        return mark;
    }

    //turn bit off
    public static ulong TurnBitOff(ulong mark, byte bitIndex)
    {
        mark &= ~(1UL << bitIndex);
        return mark;
    }

}
