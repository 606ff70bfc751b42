namespace BRIREVAN.Serializers
{
    using System;
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// Reads and writes objects as FullSerializer json files and resources (see JsonSerializer).
    /// </summary>
    public static class JsonIO
    {
        /// <summary>
        /// Loads an object from a json file. A missing or unreadable file gives a new T when
        /// createIfMissing is set, else default(T).
        /// </summary>
        public static T Load<T>(string file, bool createIfMissing) where T : new()
        {
            if (File.Exists(file))
            {
                try
                {
                    return JsonSerializer.Deserialize<T>(File.ReadAllText(file));
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("JsonIO.Load(file: {0}) failed with {1}", file, ex));
                }
            }

            return createIfMissing ? new T() : default(T);
        }

        /// <summary>
        /// Loads an object from a json TextAsset in Resources; default(T) when it is missing.
        /// </summary>
        public static T LoadFromResource<T>(string resource)
        {
            TextAsset textAsset = Resources.Load(resource, typeof(TextAsset)) as TextAsset;
            if (textAsset == null)
            {
                Log.Error(string.Format("JsonIO.LoadFromResource(resource: {0}) resource not found", resource));
                return default(T);
            }

            return JsonSerializer.Deserialize<T>(textAsset.text);
        }

        /// <summary>
        /// Writes the object to a json file, creating its folder when needed.
        /// </summary>
        public static void Save<T>(T obj, string file, bool prettyPrint)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(obj, prettyPrint));
        }
    }
}
