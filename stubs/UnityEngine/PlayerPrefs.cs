// Stand-in for UnityEngine's PlayerPrefs (the engine is not here): typed values kept in PlayerPrefs.json under
// Application.persistentDataPath, written at every change and read again after Engine.Reset or when that path
// changes.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        /// Values by key, each as its type letter (i, s) and its text.
        static Dictionary<string, string> Data
        {
            get
            {
                string f = FilePath;
                if (data == null || loadedFrom != f)
                {
                    loadedFrom = f;
                    data = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(f)) : new Dictionary<string, string>();
                }
                return data;
            }
        }

        internal static void Forget() => data = null;

        static string Get(string key, char type) => Data.TryGetValue(key, out string v) && v[0] == type ? v.Substring(1) : null;

        static void Set(string key, char type, string value)
        {
            Data[key] = type + value;
            // Each change is written to the file at once here, whereas Unity keeps changes in
            // memory until Save is called or the application quits.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value);
        public static bool HasKey(string key) => Data.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Data.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Data.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }
}
