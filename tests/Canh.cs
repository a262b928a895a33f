using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, as Unity scripts do: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a new start of the game: no objects, the clock at zero, PlayerPrefs in a
/// file of its own, no handler left on GameEvents or ADCAdManager and a backend with no players.
/// </summary>
public abstract class Canh : IDisposable
{
    private readonly string _prefsFile = Path.Combine(Path.GetTempPath(), "catte-test-" + Guid.NewGuid().ToString("N") + ".json");

    protected Canh()
    {
        Environment.SetEnvironmentVariable("CATTE_PLAYERPREFS", _prefsFile);
        EngineLoop.Reset();
        foreach (Type t in new[] { typeof(GameEvents), typeof(ADCAdManager) })
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                {
                    f.SetValue(null, null);
                }
            }
        }
        BanMoi(true);
        Type backend = typeof(GameSparks.Core.GS).Assembly.GetType("GameSparks.Core.Backend");
        ((IList)backend.GetField("players", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        backend.GetField("current", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }

    /// <summary>
    /// Whether the next round deals at a new table, whose leader is drawn at random.
    /// </summary>
    protected static void BanMoi(bool moi)
    {
        typeof(RealPlay).GetField("_isNewTable", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, moi);
    }

    public void Dispose()
    {
        File.Delete(_prefsFile);
    }

    /// <summary>
    /// A script on a new inactive object: the test sets the fields a scene would set, then
    /// activates the object, which runs Awake and OnEnable.
    /// </summary>
    protected static T Tao<T>(string ten = "Obj") where T : MonoBehaviour
    {
        var go = new GameObject(ten);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A component on a new object of its own, as the scene holds UI pieces.
    /// </summary>
    protected static T Moi<T>(Transform cha = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        if (cha != null)
        {
            go.transform.SetParent(cha, false);
        }
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Sets a serialized private field, as the scene does.
    /// </summary>
    protected static void Gan(object obj, string ten, object giaTri)
    {
        for (Type t = obj.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(ten, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                f.SetValue(obj, giaTri);
                return;
            }
        }
        throw new ArgumentException(ten);
    }

    /// <summary>
    /// What the game logs while the action runs.
    /// </summary>
    protected static string Log(Action action)
    {
        TextWriter cu = Console.Out;
        var ghi = new StringWriter();
        Console.SetOut(ghi);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(cu);
        }
        return ghi.ToString();
    }
}
