// Stand-in for UnityEngine.SceneManagement: scenes are built by code the host registered for each scene name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    /// <summary>A handle to a loaded (or once loaded) scene.</summary>
    public struct Scene : IEquatable<Scene>
    {
        readonly int handle;
        internal Scene(int handle) { this.handle = handle; }
        internal int Handle => handle;
        SceneManager.Data Info => SceneManager.Info(handle);
        public string name => Info?.name;
        public bool isLoaded => Info?.loaded == true;
        public GameObject[] GetRootGameObjects() { int h = handle; return Engine.LiveRoots().Where(g => g.sceneHandle == h).ToArray(); }
        public bool Equals(Scene other) => handle == other.handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal sealed class Data { public string name; public bool loaded; }

        internal const int DontDestroyOnLoadHandle = -1;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<int, Data> scenes = new Dictionary<int, Data>();
        static readonly List<(string name, LoadSceneMode mode)> pending = new List<(string, LoadSceneMode)>();
        static int nextHandle, activeHandle, buildingHandle;

        static SceneManager() => Reset();

        internal static Data Info(int handle) => scenes.TryGetValue(handle, out var d) ? d : null;
        /// <summary>The scene new objects belong to: the one being built, else the active one.</summary>
        internal static int CurrentHandle => buildingHandle != 0 ? buildingHandle : activeHandle;

        internal static void Register(string name, Action builder) => builders[name] = builder;

        internal static void Reset()
        {
            builders.Clear(); scenes.Clear(); pending.Clear();
            scenes[DontDestroyOnLoadHandle] = new Data { name = "DontDestroyOnLoad", loaded = true };
            scenes[1] = new Data { name = "", loaded = true };   // the scene objects made before any load belong to
            nextHandle = 2; activeHandle = 1; buildingHandle = 0;
        }

        public static Scene GetSceneByName(string name) => new Scene(scenes.LastOrDefault(s => s.Value.loaded && s.Value.name == name).Key);

        /// <summary>Loads the scene at the end of this frame (or at the start of the next one when called between frames).</summary>
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => pending.Add((sceneName, mode));

        /// <summary>Destroys the objects of the named scene at once.</summary>
        public static bool UnloadScene(string sceneName)
        {
            var s = GetSceneByName(sceneName);
            if (!s.isLoaded) return false;
            Unload(s.Handle);
            return true;
        }

        static void Unload(int handle)
        {
            foreach (var root in new Scene(handle).GetRootGameObjects()) Object.DestroyImmediate(root);
            scenes[handle].loaded = false;
            if (activeHandle == handle)
                activeHandle = scenes.Where(s => s.Key != DontDestroyOnLoadHandle && s.Value.loaded).Select(s => s.Key).DefaultIfEmpty(handle).Last();
        }

        internal static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                var (name, mode) = pending[0];
                pending.RemoveAt(0);
                Load(name, mode);
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(name, out var builder))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been registered with the host.");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (var h in scenes.Where(s => s.Key != DontDestroyOnLoadHandle && s.Value.loaded).Select(s => s.Key).ToArray())
                    Unload(h);
            int handle = nextHandle++;
            scenes[handle] = new Data { name = name };
            if (mode == LoadSceneMode.Single) activeHandle = handle;
            int outer = buildingHandle;
            buildingHandle = handle;
            try { Engine.Deferred(builder); }
            finally { buildingHandle = outer; }
            // No SceneManager.sceneLoaded event exists or is raised once the scene has been built,
            // unlike Unity, which raises sceneLoaded after each load, additive ones included.
            scenes[handle].loaded = true;
        }
    }
}
