// Stands in for Unity's PlayerPrefs: the values live in a JSON file named by the environment variable
// UNITY_PLAYERPREFS (default PlayerPrefs.txt in the current folder), written at every change. The Player's
// --fresh option points the variable at a new empty file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string _file;
        private static Dictionary<string, object> _values;

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static string GetString(string key)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        // Read again whenever the variable names another file.
        private static Dictionary<string, object> Values
        {
            get
            {
                string file = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                if (string.IsNullOrEmpty(file))
                {
                    file = "PlayerPrefs.txt";
                }
                if (file != _file)
                {
                    _file = file;
                    _values = Read(file);
                }
                return _values;
            }
        }

        private static Dictionary<string, object> Read(string file)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (!File.Exists(file) || new FileInfo(file).Length == 0)
            {
                return values;
            }
            foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
            {
                values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? (object)pair.Value.GetInt32() : pair.Value.GetString();
            }
            return values;
        }

        /// <summary>
        /// Unity's PlayerPrefs.Save is public and writes on demand or on quit. Here it is private,
        /// and every Set call rewrites the whole file at once.
        /// </summary>
        private static void Save()
        {
            File.WriteAllText(_file, JsonSerializer.Serialize(_values));
        }
    }
}
