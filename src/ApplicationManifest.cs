/*
 * Describes the application's scenes and resources, read from a JSON text asset through Json.NET.
 * Load fetches the asset from Resources and deserializes it, returning null for a missing asset or
 * a parse error; the derived properties flatten scenes into screens or paths, and FindScene maps a
 * screen id to the scene holding it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using BRIREVAN.UI;
using BRIREVAN.Products;
using Newtonsoft.Json;

namespace BRIREVAN
{
    public class ApplicationManifest
    {
        #region Properties
        public List<SceneMetadata> Scenes { get; set; }
        /// <summary>
        /// Recomputed on each access; every scene must have a non-null Screens list.
        /// </summary>
        public List<ScreenMetadata> Screens { get { return Scenes.SelectMany(s => s.Screens).ToList(); } }
        public List<string> ScenePaths { get { return Scenes.Select(s => s.Path).ToList(); } }
        public List<string> Resources { get; set; }
        /// <summary>
        /// Null when Resources is null; otherwise each entry is joined onto
        /// ApplicationHelper.AppPath.
        /// </summary>
        public List<string> ResourcePaths { get { return Resources != null ? Resources.Select(r => Path.Combine(ApplicationHelper.AppPath, r)).ToList() : null; } }
        #endregion

        #region Constructor
        public ApplicationManifest()
        {
            // Calls the virtual Initialize so that Scenes starts empty rather than null; Json.NET
            // may then replace it when the JSON has a Scenes value.
            Initialize();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Returns the first scene whose Screens contains the id, or null when no scene does.
        /// </summary>
        public SceneMetadata FindScene(ScreenId id)
        {
            SceneMetadata sceneResult = null;
            foreach (var scene in Scenes)
            {
                var screenResult = scene.Screens.Find(s => s.Id == id);
                if (screenResult != null)
                {
                    sceneResult = scene;
                    break;
                }
            }
            return sceneResult;
        }

        public static ApplicationManifest Load(string filename = null)
        {
            ApplicationManifest manifest = null;
            if (filename == null)
            {
                filename = String.Format("{0}/ApplicationManifest", Product.ProductCode);
            }
            // The path is relative to a Resources folder and has no file extension.
            TextAsset data = UnityEngine.Resources.Load(filename, typeof(TextAsset)) as TextAsset;
            if (data != null)
            {
                try
                {
                    manifest = JsonConvert.DeserializeObject<ApplicationManifest>(data.text);
                }
                catch (System.Exception e)
                {
                    Log.Error(String.Format("ApplicationManifest.Load() failed to load ApplicationManifest filename={0} with error {1}", filename, e));
                }
            }
            else
            {
                Log.Error(String.Format("ApplicationManifest.Load() failed to load ApplicationManifest filename={0}", filename));
            }
            // Null for a missing asset or a parse failure, and both cases are logged.
            return manifest;
        }
        public virtual void Initialize()
        {
            Scenes = new List<SceneMetadata>();
        }
        public override string ToString()
        {
            return string.Format("{0}, Scenes.Count {1}", base.ToString(), Scenes.Count);
        }
        #endregion
    }
}
