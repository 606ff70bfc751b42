/*
 * Central singleton that starts the application and exposes its settings and runtime switches.
 * Initialize reads command-line options, restores ApplicationSettings from the Settings store as
 * JSON, loads product services, picks the texture platform from the screen size and applies input
 * settings; Start then launches a coroutine that polls for screen resizes. Most public properties
 * forward to private getters and setters that read or write the shared ApplicationSettings object,
 * and some also push the value into Unity, Rewired or the logger and raise events through
 * EventManager. ApplicationSettings must exist before any of these properties is used, so
 * Initialize creates it first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using UnityEngine.EventSystems;
using BRIREVAN.Achievements;
using BRIREVAN.Cloud;
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using BRIREVAN.Extensions;
using BRIREVAN.SocialPlatforms;
using BRIREVAN.UI;
using Screen = UnityEngine.Screen;
using BRIREVAN.Audio;
using BRIREVAN.Products;
using BRIREVAN.Scenes;
using BRIREVAN.Checkpoint;
using BRIREVAN.Video;
using BRIREVAN.Commands;
using BRIREVAN.Store;
using Rewired;


namespace BRIREVAN
{
    /// <summary>
    /// ApplicationManager
    /// </summary>
    public abstract class ApplicationManager<T> : Singleton<T> where T : MonoBehaviour
    {
        #region Fields        
        /// <summary>
        /// Density mode that SetupPlatform combines with textureDensityThreshold to set scale and
        /// CurrentPlatform.
        /// </summary>
        public TextureDensity textureDensity;
        /// <summary>
        /// File logger component, null until SetLogToFile first needs it, then kept as a child
        /// object.
        /// </summary>
        Logger logger = null;
        /// <summary>
        /// Backing value for ControllerKind, updated by SetInputMode when controller mode is
        /// requested.
        /// </summary>
        ControllerKind controllerKind = ControllerKind.None;
        public ScreenCapture screenCapture;
        // Level parameters
        Dictionary<string, string> loadLevelParams = null;
        // animations
        BackgroundAnimation backgroundAnimation;
        /// <summary>
        /// Texture scale factor computed by SetupPlatform; only 1 or 2 are ever assigned.
        /// </summary>
        int scale = 1;
        #endregion

        #region UI Serialized Fields                
        /// <summary>
        /// Serialized log levels; SetLogLevels keeps this field and Log.LogLevels equal, and
        /// GetLogLevels reads it back.
        /// </summary>
        [SerializeField, BitMask(typeof(LogLevels))]
        LogLevels logLevels = LogLevels.Verbose | LogLevels.Debug | LogLevels.Context | LogLevels.Error | LogLevels.Warning;
        #endregion

        #region Configuration Serialized Fields        
        /// <summary>
        /// Both screen dimensions must exceed this for Auto density to pick scale 2; with 899,
        /// 1920x1080 qualifies and 1280x800 does not, because 800 is not above 899.
        /// </summary>
        public int textureDensityThreshold = 899;         // will be set to HD textures if device is above the threshold
        #endregion

        #region Constructor
        /// <summary>
        /// Runs once per closed generic type before first use, so background running, cleared debug
        /// flags and Normal mode are in place before Initialize; OnSceneOpen later replaces the
        /// runInBackground value with the saved setting.
        /// </summary>
        static ApplicationManager()
        {
            Application.runInBackground = true;
            DebugFlags = DebugFlags.None;
            Mode = ApplicationMode.Normal;
        }
        #endregion

        #region Properties
        public ApplicationSettings ApplicationSettings { get; set; }
        /// <summary>
        /// Static, so one value is shared across the closed type; ChangeDebugFlag and SetDebugMode
        /// toggle its bits, and Initialize checks the LogToFile bit.
        /// </summary>
        public static DebugFlags DebugFlags { get; set; }
        #region Application Settings
        public IAPFlags IAPFlags { get; set; }      // set the IAP and ads handling mode 
        #region input
        /// <summary>
        /// Reads and writes the Rewired configuration directly; nothing is stored in
        /// ApplicationSettings.
        /// </summary>
        public bool UseXInput { get { return ReInput.configuration.useXInput; } set { ReInput.configuration.useXInput = value; } }
        /// <summary>
        /// The setter pushes the value into Rewired and saves all application settings, see
        /// SetMouseXYSensitivity.
        /// </summary>
        public float MouseXYSensitivity { get { return GetMouseXYSensitivity(); } set { SetMouseXYSensitivity(value); } }
        public float MouseScrollSensitivity { get { return GetMouseScrollSensitivity(); } set { SetMouseScrollSensitivity(value); } }
        #endregion
        #endregion
        #region Application Manager Properties        
        AchievementManager Achievements { get { return AchievementManager.Instance; } }
        public EventManager Events { get { return EventManager.Instance; } }
        public AudioManager AudioManager { get { return Product.Instance.AudioManager; } }
        /// <summary>
        /// Fixed path under persistentDataPath named after the product code, so each capture
        /// overwrites the previous one; ShareScreenCapture writes and shares this file.
        /// </summary>
        public string CaptureFilename { get { return Path.Combine(Application.persistentDataPath, Product.ProductCode + ".png"); } }
        public BRIREVAN.SocialPlatforms.IShareManager ShareManager { get; set; }
        public CloudManager CloudManager { get; set; }
        public bool Focused { get; set; }
        #region debug
        /// <summary>
        /// Log Levels
        /// </summary>
        public LogLevels LogLevels { get { return GetLogLevels(); } set { SetLogLevels(value); } }
        public bool LogToFile { get { return GetLogToFile(); } set { SetLogToFile(value); } }
        #endregion
        #region input
        // Input
        public InputMode InputMode { get { return GetInputMode(); } set { SetInputMode(value); } }
        /// <summary>
        /// Only this class and its subclasses can change it; GetShowTips returns false whenever it
        /// is not Normal.
        /// </summary>
        public static ApplicationMode Mode { get; protected set; }
        /// <summary>
        /// True only when the current Mode equals the given mode; sender plays no part in the
        /// check.
        /// </summary>
        public static bool ValidateMode(ApplicationMode mode, object sender)
        {
            if (ApplicationManager<T>.Mode != mode)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// When not InputMode.None, SetInputMode replaces any requested mode with this value.
        /// </summary>
        public InputMode InputModeOverride { get; set; }
        /// <summary>
        /// Its name drives DetectControllerKind; when it is null, controller mode reports Xbox360.
        /// </summary>
        public Controller ActiveController { get; set; }
        public ControllerKind ControllerKind { get { return GetControllerKind(); } set { SetControllerKind(value); } }
        #endregion
        #region service settings
        public bool AnalyticsDisabled { get { return GetAnalyticsDisabled(); } set { SetAnalyticsDisabled(value); } }
        #endregion
        public string CurrentPlatform { get; set; }
        public bool RunInBackground { get { return GetRunInBackground(); } set { SetRunInBackground(value); } }
        public bool InvertYAxis { get { return GetInvertYAxis(); } set { SetInvertYAxis(value); } }
        public bool ShowScore { get { return GetShowScore(); } set { SetShowScore(value); } }
        public bool ShowTips { get { return GetShowTips(); } set { SetShowTips(value); } }
        public bool AutoAuthenticate { get { return GetAutoAuthenticate(); } set { SetAutoAuthenticate(value); } }
        public bool ShowBackgroundAnimations { get { return GetShowBackgroundAnimations(); } set { SetShowBackgroundAnimations(value); } }
        /// <summary>
        /// Fixed at true, so the guard in SetRunInBackground never returns early.
        /// </summary>
        public bool CanSuspendInBackground { get { return true; } }
        #region debugging
        public bool DebugMode { get { return GetDebugMode(); } set { SetDebugMode(value); } }
        #endregion
        #region Context methods
        /// <summary>
        /// Load level parameters
        /// </summary>
        public Dictionary<string, string> LoadLevelParams { get { return GetLoadLevelParams(); } set { SetLoadLevelParams(value); } }
        #endregion
        #endregion
        #endregion

        #region MonoBehaviour Methods

        /// <summary>
        /// Called when the object is enabled
        /// </summary>
        protected virtual void OnEnable()
        {
            // Subscription follows the enabled state, so scene-open handling stops while the
            // object is disabled.
            SubscribeEvents();
        }

        /// <summary>
        /// Called when the object is disabled
        /// </summary>
        protected virtual void OnDisable()
        {
            UnsubscribeEvents();
        }
        #endregion

        #region Virtual Methods
        /// <summary>
        /// Subscribe to events
        /// </summary>
        protected virtual void SubscribeEvents()
        {
            // Listens for scene opens so the saved run-in-background choice is applied when the
            // game screen first appears.
            Events.AddListener<SceneOpenEvent>(OnSceneOpen);
        }

        /// <summary>
        /// Unsubscribe events
        /// </summary>
        protected virtual void UnsubscribeEvents()
        {
            Events.RemoveListener<SceneOpenEvent>(OnSceneOpen);
        }

        protected virtual void OnSceneOpen(BRIREVAN.Events.UI.SceneOpenEvent e)
        {
            /// default behaviour is to check for the Game scene
            if (e.Scene.ScreenId == ScreenId.Game)
            {
                // The static constructor forced running in background; the stored preference only
                // takes effect here, on the first Game screen, and removing the listener stops
                // later Game openings from applying it again.
                RunInBackground = ApplicationSettings.RunInBackground;
                // remove event subscription
                Events.RemoveListener<SceneOpenEvent>(OnSceneOpen);
            }
        }

        /// <summary>
        /// Called when EasyTouch is ready to use
        /// </summary>
        protected virtual void OnEasyTouchReady()
        {
        }

        /// <summary>
        /// Called when the object is destroyed
        /// </summary>
        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Reads the Serialized fields to synchronize the configuration
        /// </summary>
        protected virtual void SynchronizeSerializedProperties()
        {
            // Pushes the inspector value into Log through the LogLevels setter; Initialize
            // overrides it right after this call.
            LogLevels = logLevels;
            if (Instance != null)
            {
            }
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Initialization method for the ApplicationManager.
        /// </summary>
        protected override void Initialize()
        {
            // Base singleton setup runs first; ApplicationSettings is then created before any
            // property that forwards to it can be used.
            base.Initialize();
            //
            ApplicationSettings = new ApplicationSettings();
            // set the game version and other global configuration parameters 
            ApplicationGlobalConfig.Initialize();

            // settings folder location
            if (ApplicationHelper.IsDesktop())
            {
                // Unity passes the full process command line here, executable path included.
                var arguments = Environment.GetCommandLineArgs();

                foreach (var argument in arguments)
                {
                    // Substring match, so any argument that contains the flag text counts.
                    if (Regex.IsMatch(argument, @"--settings-folder"))
                    {
                        // The path is the next argument, which arrives whole, spaces included,
                        // because the command line is already split into arguments.
                        var next = Array.IndexOf(arguments, argument) + 1;
                        // Array.IndexOf finds the first argument equal to the flag; when the flag
                        // is the last argument there is no path and the flag is ignored.
                        if (next < arguments.Length)
                        {
                            var path = arguments[next];
                            // A relative value such as saves resolves against the current working
                            // directory, giving <cwd>/saves.
                            if (!Path.IsPathRooted(path))
                            {
                                path = Path.Combine(Directory.GetCurrentDirectory(), path);
                            }

                            // Applied before the Settings reads further down in this method; a
                            // missing folder is logged and DataPath is left unchanged.
                            if (Directory.Exists(path))
                            {
                                Settings.DataPath = path; ;
                            }
                            else
                            {
                                Log.Error(String.Format("ApplicationManager.Initialize() requested settings folder {0} does not exist", path));
                            }
                        }
                    }
                }
            }

            // enable logging to file if requested by the debug flags
            if (DebugFlags.HasFlag(DebugFlags.LogToFile))
            {
                // Goes through the LogToFile setter, which creates the Logger child on first use.
                LogToFile = true;
            }

            // remove stale/large analytics cache if any 
            try
            {
                string filename = ApplicationHelper.AnalyticsCacheFilename;
                if (File.Exists(filename))
                {
                    var fi = new FileInfo(filename);
                    // Files over 5000 bytes are deleted at startup and smaller ones are kept; any
                    // IO error is logged and startup continues.
                    if (fi.Length > 5000)                       // bytes
                    {
                        File.Delete(filename);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(String.Format("ApplicationManager.Initialize() failed to remove analytics cache file {0}", e));
            }

            #region Support services for the game : purchase management, checkpoint,... initialization
            // Support services are created as child objects of this manager in the hierarchy.
            GameObject checkpoint = new GameObject("CheckpointManager");
            checkpoint.transform.parent = transform;
            checkpoint.AddComponent<CheckpointManager>();

            GameObject cloudManager = new GameObject("CloudManager");
            cloudManager.transform.parent = transform;
            #endregion

            // Input starts in mouse mode unless InputModeOverride replaces the value inside
            // SetInputMode.
            InputMode = InputMode.Mouse;

            //
            CloudManager = cloudManager.AddComponent<BRIREVAN.Cloud.Local.CloudManager>();
            // Local implementations of cloud storage and sharing are attached to this object.
            ShareManager = new BRIREVAN.SocialPlatforms.Local.ShareManager(gameObject);

            // Starting value that SetupPlatform compares against; on desktop, a screen that
            // resolves to 1x therefore counts as a platform change.
            CurrentPlatform = "2x";
            // Migration runs before the stored application settings are read below, so any change
            // it makes to them is seen by that read.
            BRIREVAN.Products.Product.Instance.Migration.Migrate();

            // Serialize application base settings from Settings 
            string ser = Settings.GetString(SettingsKey.Application);
            // An empty stored string keeps the freshly constructed defaults; a malformed one is
            // logged by DeserializeSettings and also keeps them.
            if (ser != String.Empty)
            {
                DeserializeSettings(ser);
            }

            // initialize base configuration
            SynchronizeSerializedProperties();
            // Overwrites the inspector value that SynchronizeSerializedProperties just applied;
            // --verbose and --debug below can add Debug back.
            LogLevels = LogLevels.Verbose | LogLevels.Error | LogLevels.Warning;   // since most modules have constructors which can be invoked before ApplicationManager gets the chance to Initialize (which happens in Awake phase)

            // initialize services from Product and ApplicationSettings
            BRIREVAN.Products.Product.Instance.Load(gameObject, ApplicationSettings);

            // Initialize screen
            var videoResolution = new VideoResolution(Screen.width, Screen.height, 0, false);
            // Other platforms skip argument parsing and video restore and pass the current screen
            // size to SetupPlatform.
            if (ApplicationHelper.IsDesktop())
            {
                var arguments = Environment.GetCommandLineArgs();
                // Joined so that a flag and the argument after it can be matched together.
                var joinedArguments = String.Join(" ", arguments);
                bool resetVideoSettings = false;
                bool isBatchMode = false;
                foreach (var argument in arguments)
                {
                    // Each argument is tested as a substring against the flags in this order, and
                    // only the first matching branch applies.
                    if (Regex.IsMatch(argument, @"--debug"))
                    {
                        // The DebugMode setter adds the Debug log level and the Stats flag and
                        // clears IAPFlags.
                        DebugMode = true;
                    }
                    else if (Regex.IsMatch(argument, @"--verbose"))
                    {
                        LogLevels |= LogLevels.Debug;
                        LogLevels |= LogLevels.Context;
                    }
                    else if (Regex.IsMatch(argument, @"--logtofile"))
                    {
                        LogToFile = true;
                    }
                    else if (Regex.IsMatch(argument, @"--reset-config"))
                    {
                        // Only --reset-config followed by the argument video resets video
                        // settings; --reset-config alone or with another word changes nothing
                        // here.
                        if (Regex.IsMatch(joinedArguments, @"--reset-config video"))
                        {
                            resetVideoSettings = true;
                        }
                    }
                    else if (Regex.IsMatch(argument, @"-show-screen-selector"))
                    {
                        // The screen selector flag also forces the default video settings.
                        resetVideoSettings = true;
                    }
                    else if (Regex.IsMatch(argument, @"-batchmode"))
                    {
                        isBatchMode = true;
                    }
                }

                // Check if settings exist
                ser = Settings.GetString(SettingsKey.Video);
                // With no stored video settings the defaults are written, as on a first run.
                if (ser == String.Empty)
                {
                    resetVideoSettings = true;
                }

                if (resetVideoSettings)
                {
                    // The reset stores a 640x480 windowed entry, but this launch still passes the
                    // current screen size to SetupPlatform.
                    var windowedMode = new VideoResolution(640, 480, 0, false);
                    // Default vsync > default used settings
                    if (!isBatchMode)
                        UnityEngine.QualitySettings.vSyncCount = 1;
                    // Records the vsync in effect: 1 after the assignment above, or the unchanged
                    // quality value in batch mode.
                    windowedMode.VSyncCount = UnityEngine.QualitySettings.vSyncCount;
                    ser = windowedMode.Serialize(true);
                    Settings.SetString(SettingsKey.Video, ser);
                    Settings.Save();
                }
                else
                {
                    // In the editor the stored video settings are ignored and the game view size
                    // is used; otherwise the stored resolution drives SetupPlatform and vsync.
                    if (!UnityEngine.Application.isEditor && ser != String.Empty)
                    {
                        videoResolution = new VideoResolution(ser);
                        UnityEngine.QualitySettings.vSyncCount = videoResolution.VSyncCount;
                    }
                }

                // If in batch mode just quit
                if (isBatchMode)
                {
                    // Quit comes after any video defaults are saved, so a batch run still writes
                    // them before exiting.
                    ApplicationHelper.Quit();
                }
            }
            // Platform selection needs the final resolution, and input setup needs the loaded
            // settings, so both run last.
            SetupPlatform(videoResolution);
            // SetupInput goes through the sensitivity setter, so startup also saves the
            // application settings once.
            SetupInput();
        }
        #endregion

        #region  Monobehavour functions
        protected virtual void Start()
        {
            // The setter may instantiate the theme's background animation prefab under this
            // object.
            ShowBackgroundAnimations = ApplicationSettings.ShowBackgroundAnimations;

            // The polling coroutine keeps running for as long as Unity keeps it alive on this
            // object.
            StartCoroutine(EventWatcher());
        }

        protected void OnApplicationPause(bool pauseStatus)
        {
            // This is an override for Unity's OnApplicationPause,
            // Do not delete, called upon windows resizing (at least for win32 standalone builds)
        }

        // focused/unfocused state.
        protected void OnApplicationFocus(bool focusStatus)
        {
            // Stored for other code and also used to gate UI navigation events.
            Focused = focusStatus;
            // EventSystem.current is null when the scene has no event system, and then nothing is
            // changed.
            if (EventSystem.current != null)
            {
                // only allow events when focused
                EventSystem.current.sendNavigationEvents = Focused;
            }
        }
        #endregion

        #region Application
        public void LoadScene(string sceneName, Dictionary<string, string> parameters)
        {
            // Kept for the next scene to read through LoadLevelParams; every call replaces it,
            // including with null.
            loadLevelParams = parameters;
            // The actual load is left to whichever listener handles LoadSceneCommandEvent.
            Events.Raise(new LoadSceneCommandEvent() { Handled = false, SceneName = sceneName, Mode = LoadSceneMode.Single });
        }

        public void SaveSettings()
        {
            // Writes the whole ApplicationSettings as indented JSON under the Application key,
            // persists it, then notifies listeners with the settings object.
            string ser = SerializeSettings();
            Settings.SetString(SettingsKey.Application, ser);
            Settings.Save();
            Events.Raise(new ApplicationSettingsCommandEvent() { Handled = true, ApplicationSettings = ApplicationSettings });
        }
        public string SerializeSettings(bool prettyPrint = true)
        {
            Newtonsoft.Json.Formatting formatting = Newtonsoft.Json.Formatting.None;
            if (prettyPrint)
            {
                formatting = Newtonsoft.Json.Formatting.Indented;
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(ApplicationSettings, formatting);
        }

        /// <summary>
        /// Replaces ApplicationSettings and returns true only when parsing succeeds; on empty input
        /// or a JSON error it logs, returns false and keeps the current object.
        /// </summary>
        public bool DeserializeSettings(string json)
        {
            bool success = false;
            try
            {
                if (String.IsNullOrEmpty(json))
                {
                    // Thrown so that empty input goes through the same logging path as a parse
                    // error.
                    throw new InvalidOperationException("json string is empty or null");
                }
                this.ApplicationSettings = Newtonsoft.Json.JsonConvert.DeserializeObject<ApplicationSettings>(json);
                success = true;
            }
            catch (Exception e)
            {
                Log.Error(String.Format("ApplicationManager.DeserializeSettings() failed with {0}", e.ToString()));
            }
            return success;
        }
        #endregion

        #region Startup
        #region Input
        void SetupInput()
        {
            // Goes through the property setter, so this also applies the value to Rewired and
            // saves all application settings during startup.
            MouseXYSensitivity = ApplicationSettings.MouseXYSensitivity;
        }
        /// <summary>
        /// Sets the current platform
        /// </summary>
        /// <param name="videoResolution">Video resolution.</param>
        void SetupPlatform(VideoResolution videoResolution)
        {
            // Remembered so a change of platform can be detected after the new scale is chosen.
            string previousPlatform = CurrentPlatform;

            // Auto decides from the resolution, HD always picks 2, and any other density picks 1.
            switch (textureDensity)
            {
                case TextureDensity.Auto:
                    // Both sides must exceed the threshold: 1920x1080 with 899 gives scale 2, and
                    // 1600x800 gives 1.
                    if (videoResolution.Width > textureDensityThreshold && videoResolution.Height > textureDensityThreshold)
                    {
                        scale = 2;
                    }
                    else
                    {
                        scale = 1;
                    }
                    break;
                case TextureDensity.HD:
                    scale = 2;
                    break;
                default:
                    scale = 1;
                    break;
            }

            switch (scale)
            {
                case 1:
                    CurrentPlatform = "1x";
                    break;
                case 2:
                    CurrentPlatform = "2x";
                    break;
            }

            // Only desktop reacts to a change; under Auto, a window resized from 1920x1080 to
            // 1280x800 turns 2x into 1x and calls PlatformChanged.
            if (previousPlatform != CurrentPlatform && ApplicationHelper.IsDesktop())
            {
                PlatformChanged();
            }
        }

        void PlatformChanged()
        {
        }
        #endregion
        #endregion

        #region Public methods
        /// <summary>
        /// To capture a screenshot with provided margin and max size
        /// </summary>
        /// <returns>The screenshot.</returns>
        /// <param name="go">game object that will be captured when taking the snapshot.</param>
        /// <param name="filename">File the capture is written to.</param>
        /// <param name="margin">Margin.</param>
        /// <param name="maxSize">Max size.</param>
        public IEnumerator TakeScreenshot(GameObject go, string filename, int margin = 0, int maxSize = 1024)
        {
            Texture2D capture = null;
            // Listeners get the before event ahead of the end-of-frame wait.
            Events.Raise(new BRIREVAN.Events.UI.ScreenCaptureBeforeEvent { Filename = filename, Sender = this });
            // wait for end of frame as UI is not taken in snapshot
            yield return new WaitForEndOfFrame();
            // Captured only once the frame has finished rendering.
            capture = ApplicationHelper.CaptureTexture(go, margin);

            // The downscale keeps the aspect ratio by using the smaller ratio: 2048x1536 with
            // maxSize 1024 gives ratios 0.5 and about 0.667, so 0.5 and a 1024x768 result.
            if (capture.width > maxSize || capture.height > maxSize)
            {
                double ratioX = (double)maxSize / (double)capture.width;
                double ratioY = (double)maxSize / (double)capture.height;
                double ratio = ratioX < ratioY ? ratioX : ratioY;

                int scaledHeight = System.Convert.ToInt32(capture.height * ratio);
                int scaledWidth = System.Convert.ToInt32(capture.width * ratio);

                Texture2D scaled = ScaleTexture(capture, scaledWidth, scaledHeight);
                // The original texture is destroyed once the scaled copy exists, and capture then
                // points to the copy.
                Destroy(capture);
                capture = scaled;
            }

            // An empty filename skips writing, but the after event is still raised.
            if (!String.IsNullOrEmpty(filename))
            {
                byte[] bytes = capture.EncodeToPNG();
                File.WriteAllBytes(filename, bytes);
            }
            Events.Raise(new BRIREVAN.Events.UI.ScreenCaptureAfterEvent { Filename = filename, Sender = this });
            // The texture is destroyed here in every case, so the only lasting output is the PNG
            // file.
            Destroy(capture);
            capture = null;
        }

        public Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
        {
            // New texture in the source format, with no mipmaps.
            Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);
            // Level 0 of the new texture gives a buffer of targetWidth*targetHeight colours laid
            // out row by row.
            Color[] rpixels = result.GetPixels(0);

            // Simplifies to 1/targetWidth and 1/targetHeight, the step in normalized UV per target
            // pixel.
            float incX = ((1.0f / source.width) * ((float)source.width / targetWidth));
            float incY = ((1.0f / source.height) * ((float)source.height / targetHeight));

            for (int px = 0; px < rpixels.Length; px++)
            {
                // Index to coordinates: with a 4x4 target, px 5 is column 1, row 1, so it samples
                // UV (0.25, 0.25) with bilinear filtering.
                rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * Mathf.Floor((float)(px / targetWidth)));
            }

            result.SetPixels(rpixels, 0);
            // Apply commits the SetPixels changes to the texture.
            result.Apply();
            rpixels = null;
            return result;
        }

        /// <summary>
        /// To trigger a sharing of a screenshot.
        /// </summary>
        public IEnumerator ShareScreenCapture(UnityEngine.GameObject go, string text = null)
        {
            /// we first take a snapshot
            /// 
            yield return StartCoroutine(TakeScreenshot(go, CaptureFilename, 0, 1024));

            /// we then set the text for the sharing message
            if (String.IsNullOrEmpty(text))
            {
                // Fallback message built from the product name and URL in ProductSettings.
                text = String.Format("I love {0}. Find out why at {1}", Product.Instance.ProductSettings.productName, Product.Instance.ProductSettings.url);
            }

            /// we then initiate share depending on the specific platform implementations
            ShareManager.Share(CaptureFilename, text, Product.Instance.ProductSettings.url);
        }
        public IEnumerator EventWatcher()
        {
            // Square screens count as Portrait because the test is strictly width greater than
            // height.
            ScreenOrientation screenOrientation = (Screen.width > Screen.height) ? ScreenOrientation.Landscape : ScreenOrientation.Portrait;

            int screenWidth = Screen.width;
            int screenHeight = Screen.height;

            while (true)
            {
                // check for resize, as Unity does not expose events for this    
                if ((screenWidth != Screen.width) || (screenHeight != Screen.height))
                {
                    screenWidth = Screen.width;
                    screenHeight = Screen.height;
                    // A resize can switch the platform between 1x and 2x, so SetupPlatform reruns
                    // with the new size before the event is raised.
                    SetupPlatform(new VideoResolution(screenWidth, screenHeight, 0, false));
                    EventManager.Instance.Raise(new ScreenResizeEvent() { ScreenWidth = screenWidth, ScreenHeight = screenHeight });
                    ScreenOrientation newScreenOrientation = (Screen.width > Screen.height) ? ScreenOrientation.Landscape : ScreenOrientation.Portrait;
                    // Rotation is raised only when the orientation class changes; 1280x720 to
                    // 720x1280 raises both resize and rotate.
                    if (newScreenOrientation != screenOrientation)
                    {
                        EventManager.Instance.Raise(new ScreenRotateEvent { ScreenOrientation = newScreenOrientation });
                        screenOrientation = newScreenOrientation;
                    }
                }
                // With polling once a second, a resize is reported up to a second late, and a
                // resize that returns to the old size within the interval is not seen.
                yield return WaitFor.Seconds(1);
            }
        }
        #endregion
        #region Getters, Setters
        /// <summary>
        /// True only when the logger exists and is enabled.
        /// </summary>
        bool GetLogToFile() { return logger != null && logger.enabled; }
        void SetLogToFile(bool value)
        {
            // The first request for true creates the Logger child; a request for false when no
            // logger exists creates nothing.
            if (GetLogToFile() != value)
            {
                // create the logger to file object if required
                if (logger == null)
                {
                    GameObject go = new GameObject("Logger");
                    go.transform.parent = transform;
                    logger = go.AddComponent<Logger>();
                }

                //
                if (logger.enabled != value)
                {
                    logger.enabled = value;
                }
            }
            // Runs even when the logger state did not change, keeping the LogToFile bit in
            // DebugFlags equal to the request.
            ChangeDebugFlag(DebugFlags.LogToFile, value);
        }

        InputMode inputMode = InputMode.Mouse;
        /// <summary>
        /// Gets the input mode to use.
        /// </summary>
        /// <returns>The input mode.</returns>
        InputMode GetInputMode()
        {
            return inputMode;
        }

        /// <summary>
        /// Sets the input mode to use.
        /// </summary>
        /// <param name="inputMode">Input mode.</param>
        void SetInputMode(InputMode value)
        {
            // An active override wins over the requested mode.
            if (InputModeOverride != InputMode.None)
            {
                value = InputModeOverride;
            }

            bool raiseEvent = false;

            // check if gamepad kind changed
            if (value == InputMode.Controller)
            {
                // Detection repeats on every request for controller mode, so choosing controller
                // mode again after switching pads updates the kind.
                ControllerKind newControllerKind = DetectControllerKind();
                if (newControllerKind != ControllerKind)
                {
                    raiseEvent = true;
                    ControllerKind = newControllerKind;
                }
            }

            // input mode changed
            if (inputMode != value)
            {
                inputMode = value;
                raiseEvent = true;
                // hide / show cursor
                if (inputMode == InputMode.Controller)
                {
                    // The cursor is hidden only in controller mode and shown for every other mode.
                    Cursor.visible = false;
                }
                else
                {
                    Cursor.visible = true;
                }

            }
            // A single event covers a mode change, a controller kind change, or both.
            if (raiseEvent == true)
            {
                Events.Raise(new InputModeChangeEvent { InputMode = inputMode, ControllerKind = ControllerKind });
            }
        }

        ControllerKind DetectControllerKind()
        {
            ControllerKind kind = ControllerKind.None;

            // Xbox360 is the fallback when no controller is active or its name matches no pattern.
            kind = ControllerKind.Xbox360;
            if (ActiveController != null)
            {
                var joystickName = ActiveController.name;
                // Patterns are anchored prefixes tested without regard to case; Sony Dualshock 3
                // and Microsoft XBox 360 are checked before the wider Sony and Microsoft XBox, so
                // a Dualshock 3 name maps to PS3, not PS4.
                if (Regex.IsMatch(joystickName, @"^SteelSeries", RegexOptions.IgnoreCase))
                {
                    // can be for iOS or Android => handled as MFi
                    kind = ControllerKind.MFi;
                }
                else if (Regex.IsMatch(joystickName, @"^Sony Dualshock 3", RegexOptions.IgnoreCase))
                {
                    kind = ControllerKind.PS3;
                }
                else if (Regex.IsMatch(joystickName, @"^Sony ", RegexOptions.IgnoreCase))
                {
                    kind = ControllerKind.PS4;
                }
                else if (Regex.IsMatch(joystickName, @"^Microsoft XBox 360", RegexOptions.IgnoreCase))
                {
                    kind = ControllerKind.Xbox360;
                }
                else if (Regex.IsMatch(joystickName, @"^Microsoft XBox", RegexOptions.IgnoreCase))
                {
                    kind = ControllerKind.XboxOne;
                }
            }

            return kind;
        }
        /// <summary>
        /// Gets the controller kind to use.
        /// </summary>
        /// <returns>The controller kind.</returns>
        ControllerKind GetControllerKind()
        {
            return controllerKind;
        }

        /// <summary>
        /// Sets the controller kind to use.
        /// </summary>
        /// <param name="value">Controller kind.</param>
        void SetControllerKind(ControllerKind value)
        {
            if (controllerKind != value)
            {
                controllerKind = value;
            }
        }

        private bool GetAnalyticsDisabled()
        {
            return ApplicationSettings.AnalyticsDisabled;
        }

        private void SetAnalyticsDisabled(bool value)
        {
            // Logs a warning with this instance's id on every call.
            Log.Warning(String.Format("ApplicationManager.SetAnalyticsDisabled({0}) ID={1}", value, this.GetInstanceID()));
            ApplicationSettings.AnalyticsDisabled = value;
            // Both branches reload product services with the updated settings: enabling does so
            // only when no analytics manager exists, and disabling only when one does.
            if (value == false)    // false we enable analytics  
            {
                if (Product.Instance.AnalyticsManager == null)    // no manager currently available > we create one
                {
                    Product.Instance.Load(gameObject, ApplicationSettings);
                }
            }
            else  // disable analytics      
            {
                // we disable analytics if they are already running
                if (Product.Instance.AnalyticsManager != null)
                {
                    Product.Instance.Load(gameObject, ApplicationSettings);
                }
            }
        }

        private bool GetRunInBackground()
        {
            return ApplicationSettings.RunInBackground;
        }

        private void SetRunInBackground(bool value)
        {
            if (CanSuspendInBackground == false) { return; }
            ApplicationSettings.RunInBackground = value;
            // Unity's value is written only when it differs from the request.
            if (Application.runInBackground != value)
            {
                Application.runInBackground = value;
            }
        }

        bool GetAutoAuthenticate()
        {
            return ApplicationSettings.AutoAuthenticate;
        }

        void SetAutoAuthenticate( bool value)
        {
            ApplicationSettings.AutoAuthenticate = value;
        }

        /// <summary>
        /// Sets or clears one bit of the static DebugFlags and returns true only when the bit
        /// actually changed.
        /// </summary>
        bool ChangeDebugFlag(DebugFlags flag, bool value)
        {
            bool raiseEvent = false;
            if (DebugFlags.HasFlag(flag) != value)
            {
                if (value)
                {
                    DebugFlags |= flag;
                }
                else
                {
                    DebugFlags &= ~flag;
                }
                raiseEvent = true;
            }

            return raiseEvent;
        }

        LogLevels GetLogLevels()
        {
            return logLevels;
        }

        void SetLogLevels(LogLevels value)
        {
            logLevels = value;
            // Mirrors the value into Log.LogLevels so the field and Log stay equal after each set.
            Log.LogLevels = logLevels;
        }
        bool GetInvertYAxis()
        {
            return ApplicationSettings.InvertYAxis;
        }

        void SetInvertYAxis(bool value)
        {
            ApplicationSettings.InvertYAxis = value;
        }


        bool GetShowScore()
        {
            return ApplicationSettings.ShowScore;
        }

        void SetShowScore(bool value)
        {
            // The event is raised only on a real change.
            if (value != ApplicationSettings.ShowScore)
            {
                ApplicationSettings.ShowScore = value;
                EventManager.Instance.Raise(new ApplicationSettingShowScoreEvent() { Value = value });
            }
        }

        bool GetShowTips()
        {
            // Outside Normal mode tips are reported off, whatever the stored setting says.
            if  (Mode != ApplicationMode.Normal)
            {
                return false;
            }
            return ApplicationSettings.ShowTips;
        }

        void SetShowTips(bool value)
        {
            ApplicationSettings.ShowTips = value;
        }

        bool GetShowBackgroundAnimations()
        {
            return ApplicationSettings.ShowBackgroundAnimations;
        }

        void SetShowBackgroundAnimations(bool value)
        {
            ApplicationSettings.ShowBackgroundAnimations = value;
            // if the background animation gameobject is not referenced and we need to load one, we instantiate the prefab
            if (backgroundAnimation == null)
            {
                // Reuses an animation already under this object before looking at the prefab.
                backgroundAnimation = gameObject.GetComponentInChildren<BackgroundAnimation>();
            }

            // A prefab instance is created only when enabling, when none exists, and when the
            // theme supplies one; it is parented to this object and placed at its position.
            if (value && backgroundAnimation == null && Product.Instance.Theme.prefabs.productBackgroundAnimation != null)
            {
                GameObject go = GameObject.Instantiate(Product.Instance.Theme.prefabs.productBackgroundAnimation);
                go.transform.parent = transform;
                go.transform.position = transform.position;
                backgroundAnimation = go.GetComponentInChildren<BackgroundAnimation>();
            }
            else
            {
                // An existing animation whose running state differs is stopped and, when enabling,
                // played again.
                if (backgroundAnimation != null && backgroundAnimation.IsRunning != value)
                {
                    backgroundAnimation.Stop(true);
                    if (value == true)
                    {
                        backgroundAnimation.Play();
                    }
                }
            }
        }

        float GetMouseXYSensitivity()
        {
            return ApplicationSettings.MouseXYSensitivity;
        }

        void SetMouseXYSensitivity(float value)
        {
            ApplicationSettings.MouseXYSensitivity = value;
            // Rewired must be initialized; otherwise only the stored value changes and an error is
            // logged.
            if (ReInput.isReady)
            {
                // Only player 0 and its input behavior 0 receive the sensitivity.
                Player p = ReInput.players.GetPlayer(0);
                InputBehavior ib = ReInput.mapping.GetInputBehavior(p.id, 0);
                if (ib != null)
                {
                    ib.mouseXYAxisSensitivity = value;
                }
                else
                {
                    Log.Error(String.Format("ApplicationManager.SetMouseXYSensitivity(value: {0}) failed, cannot get input behavior for default player", value));
                }
            }
            else
            {
                Log.Error(String.Format("ApplicationManager.SetMouseXYSensitivity(value: {0}) ReInput.isReady is false", value));
            }
            // Saved even when Rewired was not ready, so the value is kept for the next launch.
            SaveSettings();
        }

        float GetMouseScrollSensitivity()
        {
            return ApplicationSettings.MouseScrollSensitivity;
        }

        void SetMouseScrollSensitivity(float value)
        {
            ApplicationSettings.MouseScrollSensitivity = value;
            // Unlike XY sensitivity, this value is only stored and saved and is not pushed into
            // Rewired here.
            SaveSettings();
        }

        bool GetDebugMode()
        {
            // Debug mode is the Stats bit of DebugFlags, not a separate field.
            return DebugFlags.HasFlag(DebugFlags.Stats);
        }

        void SetDebugMode(bool value)
        {
            // Enabling adds the Debug log level and the Stats flag and clears IAPFlags; disabling
            // removes the first two and leaves IAPFlags as it is.
            if (value == true)
            {
                // we need to adjust debug flags
                LogLevels |= LogLevels.Debug;
                DebugFlags |= DebugFlags.Stats;
                IAPFlags = IAPFlags.None;
            }
            else
            {
                // we reset debug flags properly
                LogLevels &= ~LogLevels.Debug;
                DebugFlags &= ~DebugFlags.Stats;
            }
            // Raised on every call, even when nothing changed.
            Events.Raise(new DebugFlagChangeEvent() { Flags = DebugFlags });
        }

        Dictionary<string, string> GetLoadLevelParams()
        {
            return loadLevelParams;
        }

        void SetLoadLevelParams(Dictionary<string, string> value)
        {
            loadLevelParams = value;
        }
        #endregion

        #region Watchers
        public virtual void Status()
        {
            // Raises a status event for listeners; subclasses can override this.
            EventManager.Instance.Raise(new ApplicationStatusEvent());

        }
        #endregion
    }
}
