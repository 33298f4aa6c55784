// Stand-in for Unity's PlayerPrefs (Unity is the host and is not rebuilt): typed values kept in PlayerPrefs.json in persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Each value is stored as "int:", "float:" or "string:" and its text; a key read as another type gives the default, as in Unity.
    public static class PlayerPrefs
    {
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Dictionary<string, string> values = Read();
            values.Remove(key);
            Write(values);
        }

        public static int GetInt(string key) => int.TryParse(Get(key, "int:"), out int value) ? value : 0;
        public static float GetFloat(string key) => float.TryParse(Get(key, "float:"), NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0f;
        public static string GetString(string key) => Get(key, "string:") ?? "";

        public static void SetInt(string key, int value) => Set(key, "int:" + value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "float:" + value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "string:" + value);

        private static string Get(string key, string typePrefix) =>
            Read().TryGetValue(key, out string stored) && stored.StartsWith(typePrefix) ? stored.Substring(typePrefix.Length) : null;

        private static void Set(string key, string stored)
        {
            Dictionary<string, string> values = Read();
            values[key] = stored;
            Write(values);
        }

        private static Dictionary<string, string> Read() =>
            File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        private static void Write(Dictionary<string, string> values) =>
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
    }
}
