/*
 * Keeps named boolean switches in two static tables. One table holds per-session switches that are
 * never written. The other holds persistent switches, stored in PlayerPrefs as inverted integers
 * (0 for true, 1 for false). Awake fills the tables once per process and, unless the first-run
 * check passes, replaces the persistent defaults with stored values. Set and Toggle write every
 * persistent switch back at once through Save.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Switcher : MonoBehaviour
{
    private static Dictionary<string, bool> SwitchEachGame = new Dictionary<string, bool>();
    private static Dictionary<string, bool> SwitchSaved = new Dictionary<string, bool>();

    /// <summary>
    /// Static guard: a later Awake would otherwise add the same keys again, and Dictionary.Add
    /// throws on a duplicate key.
    /// </summary>
    private static bool inited = false;

    private void Awake()
    {
        ObscuredPrefs.ForceLockToDeviceInit();
        if (inited)
        {
            return;
        }

        SwitchSaved.Add("sound", true);
        SwitchSaved.Add("first_video", false);
        SwitchSaved.Add("first_div_card", false);
        SwitchSaved.Add("login_fb", false);
        SwitchSaved.Add("giong_noi", true);

        SwitchEachGame.Add("replay", false);

        // When not on a first run, each stored 0 reads as true and anything else as false,
        // matching Save; a key never saved reads 0 and becomes true.
        if (!Get("first_run"))
        {
            // Keys are copied first because assigning to the dictionary while enumerating its Keys
            // may invalidate the enumerator.
            string[] keys = new string[SwitchSaved.Count];
            SwitchSaved.Keys.CopyTo(keys, 0);
            foreach (var key in keys)
            {
                if (PlayerPrefs.GetInt(key) == 0)
                {
                    SwitchSaved[key] = true;
                }
                else
                {
                    SwitchSaved[key] = false;
                }
            }
        }

        inited = true;
    }

    public static bool Get(string key)
    {
        if (key == "first_run")
        {
            // Read straight from both stores rather than the tables: true only while both hold 0,
            // which includes when the key is absent.
            return (ObscuredPrefs.GetInt("first_run") == 0 && PlayerPrefs.GetInt("first_run") == 0);
        }

        if (SwitchEachGame.ContainsKey(key))
        {
            return SwitchEachGame[key];
        }
        else if (SwitchSaved.ContainsKey(key))
        {
            return SwitchSaved[key];
        }
        else
        {
            Debug.LogError(string.Format("Get key {0} doesn't exist!", key));
            return false;
        }
    }

    public static void Set(string key, bool value)
    {
        if (SwitchEachGame.ContainsKey(key))
        {
            SwitchEachGame[key] = value;
        }
        else if (SwitchSaved.ContainsKey(key))
        {
            SwitchSaved[key] = value;
        }
        else
        {
            // Unknown keys become new persistent switches here, while Toggle only logs an error
            // for them.
            SwitchSaved.Add(key, value);
        }
        Save();

    }

    public static void Toggle(string key)
    {
        if (SwitchEachGame.ContainsKey(key))
        {
            SwitchEachGame[key] = !SwitchEachGame[key];
        }
        else if (SwitchSaved.ContainsKey(key))
        {
            SwitchSaved[key] = !SwitchSaved[key];
        }
        else
        {
            Debug.LogError(string.Format("Toggle key {0} doesn't exist!", key));
        }
        Save();
    }

    /// <summary>
    /// Writes every persistent switch on each call, e.g. sound true as 0 and login_fb false as 1;
    /// per-session switches are never stored.
    /// </summary>
    public static void Save()
    {
        foreach (var item in SwitchSaved)
        {
            if (item.Value == false)
            {
                PlayerPrefs.SetInt(item.Key, 1);
            }
            else
            {
                PlayerPrefs.SetInt(item.Key, 0);
            }
        }
        PlayerPrefs.Save();
    }
}
