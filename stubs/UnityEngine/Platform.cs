// Stand-in for Unity's platform services: Debug, Application, Screen, SystemInfo, Input,
// PlayerPrefs (kept in a file), Resources (read from the Resources folder) and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    /// <summary>
    /// Prints to the console, as Unity's console shows it.
    /// </summary>
    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        internal static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.DefaultCompany.Catte"; } }

        /// <summary>
        /// Whether this machine has a network interface up.
        /// </summary>
        public static NetworkReachability internetReachability
        {
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        /// <summary>
        /// Nothing is opened: the address is printed.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        /// <summary>
        /// Ends the frame loop.
        /// </summary>
        public static void Quit() { EngineLoop.quitRequested = true; }
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A stable id for this machine: a hash of its machine id, or of its name where it has none.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string source = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(source));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    /// <summary>
    /// No device is attached: no key or button is ever pressed.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
    }

    /// <summary>
    /// Keeps values in the JSON file named by the environment variable CATTE_PLAYERPREFS
    /// (PlayerPrefs.json in the working folder when unset); Save writes it.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("CATTE_PLAYERPREFS") ?? "PlayerPrefs.json"; }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    Load();
                }
                return values;
            }
        }

        internal static void Load()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v;
            return Values.TryGetValue(key, out v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = "i:" + value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Values.TryGetValue(key, out v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = "s:" + value;
        }
    }

    /// <summary>
    /// Reads the Resources folder beside the program: a .png loads as a Sprite, a .wav as an
    /// AudioClip. Prefabs are engine assets that are not here, so they load as null.
    /// </summary>
    public static class Resources
    {
        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            foreach (string ext in new[] { ".png", ".wav" })
            {
                string file = Path.Combine(Root, path + ext);
                if (File.Exists(file) && FromFile(file) is T asset)
                {
                    return asset;
                }
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var found = new List<T>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    if (FromFile(file) is T asset)
                    {
                        found.Add(asset);
                    }
                }
            }
            else
            {
                T single = Load<T>(path);
                if (single != null)
                {
                    found.Add(single);
                }
            }
            return found.ToArray();
        }

        private static Object FromFile(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file))
            {
                case ".png":
                    return new Sprite { name = name };
                case ".wav":
                    byte[] data = File.ReadAllBytes(file);
                    int byteRate = data.Length >= 44 ? BitConverter.ToInt32(data, 28) : 0;
                    return new AudioClip { name = name, length = byteRate > 0 ? (data.Length - 44) / (float)byteRate : 0f };
                default:
                    return null;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
