// Stand-in for the anti-cheat library's obscured types: ObscuredInt, ObscuredLong and ObscuredBool
// behave as the values they hold; ObscuredPrefs keeps typed values through PlayerPrefs.
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        private int value;

        public static implicit operator ObscuredInt(int v) { return new ObscuredInt { value = v }; }
        public static implicit operator int(ObscuredInt o) { return o.value; }
        public static ObscuredInt operator ++(ObscuredInt o) { return o.value + 1; }

        public override string ToString() { return value.ToString(); }
    }

    public struct ObscuredLong
    {
        private long value;

        public static implicit operator ObscuredLong(long v) { return new ObscuredLong { value = v }; }
        public static implicit operator long(ObscuredLong o) { return o.value; }
        /// <summary>
        /// Nothing is hidden here, so there is no key to change.
        /// </summary>
        public void RandomizeCryptoKey() { }

        public override string ToString() { return value.ToString(); }
        public string ToString(string format) { return value.ToString(format); }
    }

    public struct ObscuredBool
    {
        private bool value;

        public static implicit operator ObscuredBool(bool v) { return new ObscuredBool { value = v }; }
        public static implicit operator bool(ObscuredBool o) { return o.value; }
    }

    /// <summary>
    /// Typed values under their own keys in PlayerPrefs, apart from the plain ones.
    /// </summary>
    public static class ObscuredPrefs
    {
        private const string Prefix = "ObscuredPrefs.";

        /// <summary>
        /// Locking the saved values to this device needs no work here.
        /// </summary>
        public static void ForceLockToDeviceInit() { }

        public static void Save() { PlayerPrefs.Save(); }

        public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(Prefix + key, defaultValue); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(Prefix + key, value); }

        public static long GetLong(string key, long defaultValue = 0)
        {
            long v;
            return long.TryParse(PlayerPrefs.GetString(Prefix + key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static void SetLong(string key, long value) { PlayerPrefs.SetString(Prefix + key, value.ToString(CultureInfo.InvariantCulture)); }

        public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(Prefix + key, defaultValue); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(Prefix + key, value); }

        public static bool GetBool(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(Prefix + key, defaultValue ? 1 : 0) != 0; }
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(Prefix + key, value ? 1 : 0); }
    }
}
