namespace BRIREVAN.UI
{
    /// <summary>
    /// Root of the "ScreenManager" scene, which MenuManager loads additively while menu screens
    /// are up and unloads when the home scene opens. Screens are opened through screenController.
    /// </summary>
    public class ScreenManager : BehaviourBase
    {
        public ScreenController screenController = new ScreenController();

        /// <summary>
        /// The loaded screen manager, or null.
        /// </summary>
        public static ScreenManager Instance { get; private set; }

        /// <summary>
        /// True while the screen manager is loaded and active, that is while menu screens are up;
        /// scenes then leave their input to the screens.
        /// </summary>
        public static bool IsOpen
        {
            get { return Instance != null && Instance.gameObject.activeInHierarchy; }
        }

        protected virtual void Awake()
        {
            Instance = this;
            // Screens may live in the ScreenManager scene itself.
            screenController.InitializeScreens(gameObject.scene.name);
            // Next issue: hand input actions to the open screen (InputActionEvent, MenuBackEvent) and keep its history.
        }
    }
}
