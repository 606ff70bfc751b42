using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using Rewired;

namespace BRIREVAN.UI
{
    /// <summary>
    /// Root of the "ScreenManager" scene, which MenuManager loads additively while menu screens
    /// are up and unloads when the home scene opens. Screens are opened through screenController.
    /// While it is open, scenes leave their input to it, and it hands the input to the open screen.
    /// </summary>
    public class ScreenManager : BehaviourBase
    {
        public ScreenController screenController;

        private Player input;
        private InputActionEvent inputActionEvent = new InputActionEvent();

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
            screenController = new ScreenController(this);
        }

        protected virtual void OnEnable()
        {
            Events.Raise(new ScreenManagerEnableEvent());
        }

        protected virtual void OnDisable()
        {
            Events.Raise(new ScreenManagerDisableEvent());
        }

        /// <summary>
        /// Screens may live in the ScreenManager scene itself; it is loaded by now.
        /// </summary>
        protected virtual void Start()
        {
            screenController.InitializeScreens(gameObject.scene.name);
        }

        /// <summary>
        /// Like BaseScene.Update: no input while unfocused; the frame that fetches the player
        /// handles none.
        /// </summary>
        protected virtual void Update()
        {
            if (Game != null && !Game.Focused)
            {
                return;
            }
            if (!ReInput.isReady)
            {
                return;
            }
            if (input == null)
            {
                input = ReInput.players.GetPlayer(0);
            }
            else
            {
                HandleInput();
            }
        }

        /// <summary>
        /// The same buttons and chains as BaseScene.HandleInput; Menu and Action2 also go back from
        /// the open screen.
        /// </summary>
        protected virtual void HandleInput()
        {
            if (input.GetButtonDown("Menu"))
                OnInputAction(InputAction.Menu, true);
            else if (input.GetButtonDown("Action1"))
                OnInputAction(InputAction.Action1, false);
            else if (input.GetButtonDown("Action2"))
                OnInputAction(InputAction.Action2, true);
            else if (input.GetButtonDown("Action3"))
                OnInputAction(InputAction.Action3, false);
            else if (input.GetButtonDown("Action4"))
                OnInputAction(InputAction.Action4, false);
            else if (input.GetButtonDown("Action5"))
                OnInputAction(InputAction.Action5, false);
            else if (input.GetButtonDown("Action6"))
                OnInputAction(InputAction.Action6, false);
            else if (input.GetNegativeButtonDown("Vertical") || input.GetNegativeButtonDown("Vertical2"))
                OnInputAction(InputAction.South, false);

            if (input.GetButtonDown("Vertical") || input.GetButtonDown("Vertical2"))
                OnInputAction(InputAction.North, false);
            else if (input.GetNegativeButtonDown("Horizontal") || input.GetNegativeButtonDown("Horizontal2"))
                OnInputAction(InputAction.West, false);
            else if (input.GetButtonDown("Horizontal") || input.GetButtonDown("Horizontal2"))
                OnInputAction(InputAction.East, false);
        }

        private void OnInputAction(InputAction inputAction, bool back)
        {
            inputActionEvent.Sender = this;
            inputActionEvent.InputAction = inputAction;
            Events.Raise(inputActionEvent);
            if (back)
            {
                Screen screen = screenController.Current;
                Events.Raise(new MenuBackEvent() { ScreenId = screen != null ? screen.id : ScreenId.None });
            }
        }
    }
}
