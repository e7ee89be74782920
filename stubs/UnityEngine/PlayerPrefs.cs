// Stand-in for the Unity engine's PlayerPrefs: kept in a plain text file, one "key=value" a line,
// that a person can read and edit. The path is $PLAYERPREFS, else playerprefs.txt in the working
// folder; it is read at first use and written by Save().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> prefs;

        private static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; } }

        private static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
                            prefs[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
                return prefs;
            }
        }

        /// <summary>Every key and value, in the order they were first set.</summary>
        public static IEnumerable<KeyValuePair<string, string>> All { get { return Prefs; } }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) { Prefs[key] = value; }

        public static void Save() { File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "=" + p.Value)); }

        public static void DeleteAll() { prefs = new Dictionary<string, string>(); }
    }
}
