/*
 * Each call checks the flag at the moment of logging. The message argument, such as a concatenated
 * string, is still built by the caller before that check.
 */
using Catte;
using UnityEngine;

/// <summary>
/// Output is sent only while Const.ThanhDebug is on.
/// </summary>
public static class LogDebug
{
    public static void Log(object s)
    {
        if (Const.ThanhDebug)
        {
            UnityEngine.Debug.Log(s);
        }
    }
    public static void LogError(object s)
    {
        if (Const.ThanhDebug)
        {
            UnityEngine.Debug.LogError(s);
        }
    }
    public static void LogWarning(object s)
    {
        if (Const.ThanhDebug)
        {
            UnityEngine.Debug.LogWarning(s);
        }
    }
}
