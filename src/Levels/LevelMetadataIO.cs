/*
 * Loads a single LevelMetadata from a JSON file, and lists every metadata.txt found under the
 * workshop folder, searching subfolders too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace BRIREVAN.Levels
{
    //
    // LevelMetadataIO
    //
    public static class LevelMetadataIO
    {
        /// <summary>
        /// Returns null when the file is absent, without logging, or when it is empty, with an
        /// error logged. Deserialize catches and logs its own parse errors, so malformed JSON still
        /// yields an object holding defaults.
        /// </summary>
        public static LevelMetadata Load(string filename)
        {
            LevelMetadata metadata = null;
            if (File.Exists(filename))
            {
                string json = File.ReadAllText(filename);
                if (!string.IsNullOrEmpty(json))
                {
                    try
                    {
                        metadata = new LevelMetadata(json);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(string.Format("LevelMetadataIO.Load() failed: {0}", ex.Message));
                    }
                }
                else
                {
                    Log.Error(string.Format("LevelMetadataIO.Load() file contents missing"));
                }
            }
            return metadata;
        }

        public static List<string> FindLevelWorkshopFilenames()
        {
            List<string> names;

            string path = Settings.FilenameFromKey(SettingsKey.Workshop);
            if (Directory.Exists(path))
            {
                // A missing workshop folder yields an empty list rather than null.
                names = Directory.GetFiles(path, "metadata.txt", SearchOption.AllDirectories).ToList();
            }
            else
            {
                names = new List<string>();
            }
            return names;
        }
    }
}
