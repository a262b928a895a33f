/*
 * Null-checked invoke helpers for Action delegates with zero to three arguments, so a caller can
 * raise an event that may have no subscribers without checking for null itself.
 */
using System;

/// <summary>
/// Extension wrappers for .NET actions.
/// </summary>
public static class ActionExt
{
    public static void Raise(this Action action)
    {
        // The delegate reference was copied into the parameter, so the null check and the call use
        // the same value.
        if (action != null)
            action();
    }

    public static void Raise<T>(this Action<T> action, T obj)
    {
        if (action != null)
            action(obj);
    }

    public static void Raise<T1, T2>(this Action<T1, T2> action, T1 obj1, T2 obj2)
    {
        if (action != null)
            action(obj1, obj2);
    }

    public static void Raise<T1, T2, T3>(this Action<T1, T2, T3> action, T1 obj1, T2 obj2, T3 obj3)
    {
        if (action != null)
            action(obj1, obj2, obj3);
    }
}
