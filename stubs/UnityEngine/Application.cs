// Stand-in for UnityEngine.Application, Screen, Cursor and QualitySettings: the player's settings and paths.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        static string persistentPath;
        /// <summary>A folder under the user's local application data (or the temp folder), made on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    var root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(root)) root = Path.GetTempPath();
                    // Unity builds this path from the project's company and product names, while
                    // here the folder name is fixed.
                    persistentPath = Path.Combine(root, "BRIREVAN");
                    Directory.CreateDirectory(persistentPath);
                }
                return persistentPath;
            }
            internal set => persistentPath = value;
        }
        /// <summary>The game's data folder: "Data" next to the executing assembly.</summary>
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data");
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isShowingSplashScreen => false;
        public static bool runInBackground { get; set; }
        /// <summary>
        /// This is fixed to English unless set internally, whereas Unity reads the operating
        /// system's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
        /// <summary>
        /// This always reports a local network, whereas Unity reflects the device's actual
        /// connection.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Set by Quit; the host stops running frames.</summary>
        internal static bool quitRequested;
        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            Engine.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }
        /// <summary>There is no browser: the URL is logged.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        /// <summary>When false, Debug output is not written to the console (listeners still hear it).</summary>
        internal static bool logToConsole = true;
        internal static void RaiseLog(string message, string stackTrace, LogType type)
        {
            if (logToConsole)
                Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            logMessageReceived?.Invoke(message, stackTrace, type);
        }
        internal static void Reset() { quitRequested = false; runInBackground = false; logMessageReceived = null; persistentPath = null; systemLanguage = SystemLanguage.English; }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20,
        WP8Player = 21, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32,
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
        Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    /// <summary>The screen mode; as in Unity's player, a mode set by SetResolution is kept in PlayerPrefs for the next run.</summary>
    public static class Screen
    {
        const string WidthKey = "Screenmanager Resolution Width", HeightKey = "Screenmanager Resolution Height", FullscreenKey = "Screenmanager Fullscreen mode";
        static int? w, h;
        static bool? full;
        public static int width { get => w ??= Pref(WidthKey, 1280); internal set => w = value; }
        public static int height { get => h ??= Pref(HeightKey, 720); internal set => h = value; }
        public static bool fullScreen { get => full ??= Pref(FullscreenKey, 0) != 0; set => full = value; }
        /// <summary>
        /// This gives the window size with a fixed 60 Hz, while in windowed mode Unity reports the
        /// desktop's resolution instead.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        /// <summary>
        /// This is a fixed list of three modes, while Unity lists the modes the display supports.
        /// </summary>
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 640, height = 480, refreshRate = 60 }, new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            w = width; h = height; full = fullscreen;
            PlayerPrefs.SetString(WidthKey, width.ToString());
            PlayerPrefs.SetString(HeightKey, height.ToString());
            PlayerPrefs.SetString(FullscreenKey, fullscreen ? "1" : "0");
        }
        internal static int Pref(string key, int defaultValue) => int.TryParse(PlayerPrefs.GetString(key), out int v) ? v : defaultValue;
        internal static void Reset() { w = h = null; full = null; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    /// <summary>The quality levels; as in Unity's player, the level set is kept in PlayerPrefs for the next run.</summary>
    public static class QualitySettings
    {
        const string LevelKey = "UnityGraphicsQuality";
        static int? level;
        /// <summary>
        /// These are three fixed level names, while Unity lists the quality levels set up in the
        /// project.
        /// </summary>
        public static string[] names { get; } = { "Low", "Medium", "High" };
        public static int vSyncCount { get; set; } = 1;
        public static int GetQualityLevel() => level ??= Screen.Pref(LevelKey, 2);
        public static void SetQualityLevel(int index)
        {
            level = Mathf.Clamp(index, 0, names.Length - 1);
            PlayerPrefs.SetString(LevelKey, level.ToString());
        }
        /// <summary>
        /// The second argument is ignored here, while in Unity passing false leaves expensive
        /// changes such as anti-aliasing unapplied.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => SetQualityLevel(index);
        internal static void Reset() { level = null; vSyncCount = 1; }
    }
}
