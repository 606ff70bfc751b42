using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace BRIREVAN
{
    /// <summary>
    /// Key store kept as one text file per key under DataPath (key + ".txt"). SetString keeps the
    /// value until Save writes it; GetString sees unsaved values too.
    /// </summary>
    public static class Settings
    {
        private static readonly Dictionary<string, string> unsaved =
            new Dictionary<string, string>();
        private static string dataPath;

        /// <summary>
        /// Folder of the files; Application.persistentDataPath unless set (--settings-folder).
        /// </summary>
        public static string DataPath
        {
            get { return dataPath ?? Application.persistentDataPath; }
            set { dataPath = value; }
        }

        /// <summary>
        /// Path of the file or folder of a key: DataPath/key + ext. The value of a key is in the
        /// file with ext ".txt".
        /// </summary>
        public static string FilenameFromKey(string key, string ext = "")
        {
            return Path.Combine(DataPath, key + ext);
        }

        public static string FilenameFromKey(SettingsKey key, string ext = "")
        {
            return FilenameFromKey(KeyName(key), ext);
        }

        /// <summary>
        /// The stored value, or "" when the key has none.
        /// </summary>
        public static string GetString(string key)
        {
            string value;
            if (unsaved.TryGetValue(key, out value))
            {
                return value;
            }

            string filename = FilenameFromKey(key, ".txt");
            return File.Exists(filename) ? File.ReadAllText(filename) : string.Empty;
        }

        public static string GetString(SettingsKey key)
        {
            return GetString(KeyName(key));
        }

        public static void SetString(string key, string value)
        {
            unsaved[key] = value;
        }

        public static void SetString(SettingsKey key, string value)
        {
            SetString(KeyName(key), value);
        }

        /// <summary>
        /// Deletes the key and its file at once.
        /// </summary>
        public static void Remove(string key)
        {
            unsaved.Remove(key);
            File.Delete(FilenameFromKey(key, ".txt"));
        }

        public static void Remove(SettingsKey key)
        {
            Remove(KeyName(key));
        }

        /// <summary>
        /// Writes the values set since the last Save to their files.
        /// </summary>
        public static void Save()
        {
            foreach (var pair in unsaved)
            {
                string filename = FilenameFromKey(pair.Key, ".txt");
                Directory.CreateDirectory(Path.GetDirectoryName(filename));
                File.WriteAllText(filename, pair.Value);
            }

            unsaved.Clear();
        }

        private static string KeyName(SettingsKey key)
        {
            return "data." + key.ToString().ToLowerInvariant();
        }
    }
}
