// Replacement for the PreviewLabs.PlayerPrefs plug-in: values in a text file under Application.persistentDataPath (key, type, value a line); every Set writes the file, since the engine stand-in has no quit hook to flush on.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace PreviewLabs
{
    /// <summary>
    /// Only int, float, bool and Color values are kept here, while the PreviewLabs plug-in also
    /// stores strings, which this stub has no methods for.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PreviewLabsPlayerPrefs.txt";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static Dictionary<string, object> values;
        static string loadedFrom;

        // Read from the file when first needed, and again when persistentDataPath changes.
        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != Application.persistentDataPath)
                    Load();
                return values;
            }
        }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

        static void Load()
        {
            loadedFrom = Application.persistentDataPath;
            values = new Dictionary<string, object>();
            if (!File.Exists(FilePath))
                return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                var p = line.Split('\t');
                if (p.Length < 3)
                    continue;
                if (p[1] == "int") values[p[0]] = int.Parse(p[2], Inv);
                else if (p[1] == "float") values[p[0]] = float.Parse(p[2], Inv);
                else if (p[1] == "bool") values[p[0]] = p[2] == "True";
                else if (p[1] == "color")
                {
                    var c = p[2].Split(',');
                    values[p[0]] = new Color(float.Parse(c[0], Inv), float.Parse(c[1], Inv), float.Parse(c[2], Inv), float.Parse(c[3], Inv));
                }
            }
        }

        public static void Flush()
        {
            var lines = new List<string>();
            foreach (var kv in Values)
            {
                var v = kv.Value;
                if (v is int) lines.Add(kv.Key + "\tint\t" + ((int)v).ToString(Inv));
                else if (v is float) lines.Add(kv.Key + "\tfloat\t" + ((float)v).ToString("R", Inv));
                else if (v is bool) lines.Add(kv.Key + "\tbool\t" + v);
                else
                {
                    var c = (Color)v;
                    lines.Add(kv.Key + "\tcolor\t" + string.Join(",", c.r.ToString("R", Inv), c.g.ToString("R", Inv), c.b.ToString("R", Inv), c.a.ToString("R", Inv)));
                }
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, lines);
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) ? (T)v : defaultValue;
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Flush();
        }

        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static bool GetBool(string key, bool defaultValue) { return Get(key, defaultValue); }
        public static void SetBool(string key, bool value) { Set(key, value); }
        public static Color GetColor(string key, Color defaultValue) { return Get(key, defaultValue); }
        public static void SetColor(string key, Color value) { Set(key, value); }
    }
}
