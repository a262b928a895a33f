/*
 * Event arguments that carry one prefs key string, set at construction.
 */
using System;
using UnityEngine;

public class PrefsEventArgs : EventArgs
{
    public string keyPrefs;
    public PrefsEventArgs(string key)
    {
        keyPrefs = key;
    }
}
