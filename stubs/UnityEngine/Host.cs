// Stand-in for the Unity player itself: the public entry the host program (example/, tests) drives the engine with.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Runs the engine: registers scene builders, steps frames (1/60 s each), feeds input
    /// and tells when the game asked to quit.
    /// </summary>
    public static class Host
    {
        /// <summary>Registers the code that builds the named scene's root objects (run by SceneManager.LoadScene).</summary>
        public static void RegisterScene(string name, Action builder) => SceneManagement.SceneManager.Register(name, builder);

        /// <summary>Raised each frame after input is read and before the Start/Update calls (e.g. to feed a plug-in's input).</summary>
        public static event Action BeforeUpdate { add => Engine.BeforeUpdate += value; remove => Engine.BeforeUpdate -= value; }

        /// <summary>Builds a prefab as the project's assets hold one: the objects build makes are templates outside any
        /// scene, with no lifecycle calls, for Instantiate to copy.</summary>
        public static T Prefab<T>(Func<T> build)
        {
            bool was = Engine.BuildingTemplate;
            Engine.BuildingTemplate = true;
            try { return build(); }
            finally { Engine.BuildingTemplate = was; }
        }

        /// <summary>Real seconds one frame stands for.</summary>
        public static float FrameTime => Time.FrameTime;

        /// <summary>Runs one frame: pending scene loads, Start, Update, coroutines, LateUpdate, end of frame, Destroy.</summary>
        public static void Frame() => Engine.Frame();
        public static void RunFrames(int n) { for (int i = 0; i < n && !IsQuitting; i++) Frame(); }
        /// <summary>Runs the frames that make the given seconds of unscaled time.</summary>
        public static void RunSeconds(float seconds) => RunFrames((int)Math.Ceiling(seconds / Time.FrameTime - 1e-4));

        /// <summary>The key is down during the next frame and up the frame after.</summary>
        public static void PressKey(KeyCode key) => Input.Press(key);
        /// <summary>Puts the mouse at that screen point (pixels from the bottom left).</summary>
        public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;

        /// <summary>True once the game called Application.Quit.</summary>
        public static bool IsQuitting => Application.quitRequested;
        /// <summary>Where Application.persistentDataPath points (default: a folder under local app data).</summary>
        public static string PersistentDataPath { get => Application.persistentDataPath; set => Application.persistentDataPath = value; }

        /// <summary>Clears all engine state: objects, scenes, coroutines, time, input, loaded resources; prefs are read again.</summary>
        public static void Reset()
        {
            Engine.Reset();
            SceneManagement.SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            QualitySettings.Reset();
            Cursor.visible = true;
            Physics.gravity = new Vector3(0, -9.81f, 0);
            PlayerPrefs.Reset();
            Resources.Reset();
            EventSystems.EventSystem.Reset();
            Social.Reset();
            Networking.NetworkLoop.Reset();
            Rewired.ReInput.Reset();
        }
    }
}
