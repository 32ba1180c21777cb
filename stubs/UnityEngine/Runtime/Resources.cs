// Stand-in for the Unity engine (UnityEngine): Resources (files under Assets/Resources), TextAsset, PlayerPrefs (a file under persistentDataPath).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(byte[] data) { this.data = data; }

        public byte[] bytes { get { return (byte[])data.Clone(); } }

        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
                    return reader.ReadToEnd();
            }
        }
    }

    public static class Resources
    {
        static readonly string[] TextExtensions = { ".txt", ".xml", ".bytes", ".json", ".csv", ".ini" };

        // The file under Assets/Resources (beside the program, else in the working directory) whose path
        // without extension is `path`: text files as TextAsset, .ttf as Font, .png as Texture2D; else null.
        public static Object Load(string path)
        {
            foreach (string root in new[] { Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"), Path.Combine("Assets", "Resources") })
            {
                string dir = Path.GetDirectoryName(Path.Combine(root, path));
                if (!Directory.Exists(dir)) continue;
                string stem = Path.GetFileName(path);
                foreach (string file in Directory.GetFiles(dir))
                {
                    if (!string.Equals(Path.GetFileNameWithoutExtension(file), stem, StringComparison.OrdinalIgnoreCase)) continue;
                    Object asset = FromFile(file);
                    if (asset != null) { asset.name = stem; return asset; }
                }
            }
            return null;
        }

        static Object FromFile(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (Array.IndexOf(TextExtensions, ext) >= 0) return new TextAsset(File.ReadAllBytes(file));
            if (ext == ".ttf")
            {
                Font font = new Font();
                // The .ttf file is never read, so the Font holds only a material and none of the
                // glyphs Unity would import.
                font.material = new Material(Shader.Find("GUI/Text Shader"));
                return font;
            }
            if (ext == ".png")
            {
                byte[] png = File.ReadAllBytes(file);
                // Only the width and height come from the PNG header, and the pixels are never
                // decoded, so the texture holds none of the image Unity would load.
                int w = png.Length >= 24 ? (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19] : 0;
                int h = png.Length >= 24 ? (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23] : 0;
                return new Texture2D(w, h, TextureFormat.ARGB32, false, false);
            }
            return null;
        }

        /// <summary>
        /// Nothing is unloaded here, whereas Unity's version frees assets that are no longer
        /// referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    // Kept in memory, written to `<persistentDataPath>/PlayerPrefs.txt` on Save() and on quit, read at start.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static PlayerPrefs() { Load(); }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Load()
        {
            lock (values)
            {
                values.Clear();
                if (!File.Exists(FilePath)) return;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[1]), value = Unescape(parts[2]);
                    if (parts[0] == "i") values[key] = int.Parse(value);
                    else if (parts[0] == "f") values[key] = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                    else values[key] = value;
                }
            }
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            lock (values)
                foreach (KeyValuePair<string, object> kv in values)
                {
                    string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                    string value = kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
                    sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
                }
            // Prefs go to a tab-separated text file, not to the store Unity uses on the platform.
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (values)
            {
                object v;
                return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
            }
        }

        static void Set(string key, object value) { lock (values) values[key] = value; }

        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void DeleteKey(string key) { lock (values) values.Remove(key); }
        public static void DeleteAll() { lock (values) values.Clear(); }
    }
}
