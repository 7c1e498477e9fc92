// Stand-in for UnityEngine's PlayerPrefs: ints and strings kept in a text file, one "key<TAB>type<TAB>value"
// a line (escaped). The file is the environment variable UNITY_PLAYERPREFS, else "playerprefs.txt" in the
// current directory (not Unity's code).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                return string.IsNullOrEmpty(path) ? "playerprefs.txt" : path;
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length != 3)
                            {
                                continue;
                            }
                            string key = Uri.UnescapeDataString(parts[0]);
                            string value = Uri.UnescapeDataString(parts[2]);
                            if (parts[1] == "int")
                            {
                                values[key] = int.Parse(value);
                            }
                            else
                            {
                                values[key] = value;
                            }
                        }
                    }
                }
                return values;
            }
        }

        private static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                sb.Append(Uri.EscapeDataString(kv.Key)).Append('\t')
                    .Append(kv.Value is int ? "int" : "string").Append('\t')
                    .Append(Uri.EscapeDataString(kv.Value.ToString())).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : 0;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        /// <summary>
        /// Every Set writes the whole file at once, unlike Unity, which keeps changes in memory
        /// until PlayerPrefs.Save or until the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            Save();
        }
    }
}
