// Stand-in for UnityEngine.PlayerPrefs: key/value preferences kept, as Unity keeps them, across runs: in the file
// "PlayerPrefs.json" under Application.persistentDataPath, read on first use and written by Save and on quit.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> Values => values ??= System.IO.File.Exists(File)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void Save() => System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(Values, Formatting.Indented, new JsonSerializerSettings { ContractResolver = new DefaultContractResolver() }));

        /// <summary>Forgets the values read (a new run reads the file again).</summary>
        internal static void Reset() => values = null;
    }
}
