// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not rebuilt): a key-value store kept in a JSON file under the persistent data path on Save; EngineSettings holds the stand-in's own settings (that path, debug build).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    // Stand-in-only settings of the engine, shared with the other stand-in files of this assembly.
    internal static class EngineSettings
    {
        internal static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "GalreviaPlayer");
        // A release player (not a development build): Debug.isDebugBuild is false.
        internal static bool IsDebugBuild;
    }


    public sealed class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store s_Store;
        static string s_LoadedFrom;

        static string FilePath
        {
            get { return Path.Combine(EngineSettings.PersistentDataPath, "PlayerPrefs.json"); }
        }

        static Store Data
        {
            get
            {
                string path = FilePath;
                if (s_Store == null || s_LoadedFrom != path)
                {
                    s_LoadedFrom = path;
                    s_Store = null;
                    if (File.Exists(path))
                    {
                        try
                        {
                            s_Store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(path));
                        }
                        catch (Exception e)
                        {
                            Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + e.Message);
                        }
                    }
                    if (s_Store == null) s_Store = new Store();
                }
                return s_Store;
            }
        }

        static void Remove(string key)
        {
            Store d = Data;
            d.ints.Remove(key);
            d.floats.Remove(key);
            d.strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Data.floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.strings[key] = value ?? "";
        }

        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return Data.ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            float v;
            return Data.floats.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Data.strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static bool HasKey(string key)
        {
            Store d = Data;
            return d.ints.ContainsKey(key) || d.floats.ContainsKey(key) || d.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Remove(key);
        }

        public static void DeleteAll()
        {
            Store d = Data;
            d.ints.Clear();
            d.floats.Clear();
            d.strings.Clear();
        }

        public static void Save()
        {
            string path = FilePath;
            Store d = Data;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(d, Formatting.Indented));
        }
    }
}
