// Stand-in for the Unity engine: PlayerPrefs, kept in memory and saved to PlayerPrefs.txt in the persistent-data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private static string _file;
        private static bool _dirty;

        // Loaded from the file on first use, and again whenever the persistent-data folder changes.
        private static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(Engine.PersistentDataPath, "PlayerPrefs.txt");
                if (file != _file)
                {
                    _file = file;
                    _dirty = false;
                    // Load clears the dictionary, and _dirty was reset just above, so changes not
                    // yet saved under the old folder are dropped when the folder changes.
                    Load();
                }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? string.Empty);
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                _dirty = true;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            _dirty = true;
        }

        public static void Save()
        {
            Dictionary<string, object> values = Values;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(value)).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            File.WriteAllText(_file, sb.ToString());
            _dirty = false;
        }

        // Called by the frame loop at the end of each frame.
        internal static void SaveIfDirty()
        {
            // In this stub, prefs reach the file at the end of any frame with changes; Unity by
            // default writes them only on quit or on an explicit Save.
            if (!_dirty)
                return;
            try
            {
                Save();
            }
            catch (IOException e)
            {
                _dirty = false;
                Debug.LogException(e);
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            _dirty = true;
        }

        private static void Load()
        {
            _values.Clear();
            if (!File.Exists(_file))
                return;
            foreach (string line in File.ReadAllLines(_file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                    continue;
                string key = Uri.UnescapeDataString(parts[1]);
                string value = Uri.UnescapeDataString(parts[2]);
                if (parts[0] == "i" && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                    _values[key] = i;
                else if (parts[0] == "f" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
                    _values[key] = f;
                else if (parts[0] == "s")
                    _values[key] = value;
            }
        }
    }
}
