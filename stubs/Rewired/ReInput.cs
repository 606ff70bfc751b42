// Stand-in for the Rewired input plug-in: ReInput, Player, Controller, InputBehavior. The host feeds input with
// ReInput.Press (an action's button down for exactly one engine frame) and ReInput.SetAxis (a held axis value).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Mouse,
        Joystick
    }

    /// <summary>An input device.</summary>
    public class Controller
    {
        internal Controller(string name, ControllerType type)
        {
            this.name = name;
            this.type = type;
        }

        public string name { get; private set; }

        public ControllerType type { get; private set; }
    }

    /// <summary>Per-player input settings.</summary>
    public class InputBehavior
    {
        public float mouseXYAxisSensitivity = 1f;
    }

    public class ControllerStatusChangedEventArgs : EventArgs
    {
    }

    /// <summary>The entry point: players, mapping, configuration, and the host's input feed.</summary>
    public static class ReInput
    {
        internal static readonly Player player = new Player(0);

        public static bool isReady { get { return true; } }

        public static PlayerHelper players { get; } = new PlayerHelper();

        /// <summary>Forgets the input fed (Host.Reset): a new run starts with nothing pressed or held.</summary>
        internal static void Reset()
        {
            player.actions.Clear();
        }

        public static MappingHelper mapping { get; } = new MappingHelper();

        public static ConfigHelper configuration { get; } = new ConfigHelper();

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;

        /// <summary>
        /// Presses an action for one frame: during the next engine frame GetButtonDown (or GetNegativeButtonDown when
        /// negative) is true and GetAxis is +1 (-1). The press comes from a controller of the given type.
        /// </summary>
        public static void Press(string action, bool negative = false, ControllerType from = ControllerType.Keyboard)
        {
            player.Press(action, negative ? -1 : 1, from);
        }

        /// <summary>
        /// Holds an axis action at value (0 releases it) until set again; a change to a non-zero value also gives a
        /// button down (positive or negative) during the next engine frame.
        /// </summary>
        public static void SetAxis(string action, float value, ControllerType from = ControllerType.Joystick)
        {
            player.SetAxis(action, value, from);
        }

        public sealed class PlayerHelper
        {
            /// <summary>The player with that id (the stand-in has player 0), or null.</summary>
            public Player GetPlayer(int playerId)
            {
                return playerId == player.id ? player : null;
            }
        }

        public sealed class MappingHelper
        {
            /// <summary>The player's input behavior with that id (0: the default one), or null.</summary>
            public InputBehavior GetInputBehavior(int playerId, int behaviorId)
            {
                return playerId == player.id && behaviorId == 0 ? player.behavior : null;
            }
        }

        public sealed class ConfigHelper
        {
            public bool useXInput { get; set; } = true;
        }
    }

    /// <summary>A player's view of the input: actions by name.</summary>
    public class Player
    {
        internal sealed class ActionState
        {
            internal int downFrame = -1;
            internal int downSign;
            internal float held;
        }

        internal readonly Dictionary<string, ActionState> actions = new Dictionary<string, ActionState>();
        internal readonly InputBehavior behavior = new InputBehavior();
        private Controller lastActive;

        internal Player(int id)
        {
            this.id = id;
            controllers = new ControllerHelper(this);
        }

        public int id { get; private set; }

        public ControllerHelper controllers { get; private set; }

        // A press made between frames, or during frame N, shows during frame N + 1.
        private static int NextFrame { get { return Time.frameCount + 1; } }

        private ActionState State(string action)
        {
            ActionState state;
            if (!actions.TryGetValue(action, out state))
            {
                actions[action] = state = new ActionState();
            }
            return state;
        }

        internal void Press(string action, int sign, ControllerType from)
        {
            ActionState state = State(action);
            state.downFrame = NextFrame;
            state.downSign = sign;
            lastActive = new Controller(from.ToString(), from);
        }

        internal void SetAxis(string action, float value, ControllerType from)
        {
            ActionState state = State(action);
            if (value != 0 && Math.Sign(value) != Math.Sign(state.held))
            {
                state.downFrame = NextFrame;
                state.downSign = Math.Sign(value);
                lastActive = new Controller(from.ToString(), from);
            }
            state.held = value;
        }

        private int DownSign(string action)
        {
            ActionState state;
            return actions.TryGetValue(action, out state) && state.downFrame == Time.frameCount ? state.downSign : 0;
        }

        public bool GetButtonDown(string actionName)
        {
            return DownSign(actionName) > 0;
        }

        public bool GetNegativeButtonDown(string actionName)
        {
            return DownSign(actionName) < 0;
        }

        public bool GetAnyButtonDown()
        {
            foreach (string action in actions.Keys)
            {
                if (DownSign(action) > 0) return true;
            }
            return false;
        }

        public bool GetAnyNegativeButtonDown()
        {
            foreach (string action in actions.Keys)
            {
                if (DownSign(action) < 0) return true;
            }
            return false;
        }

        /// <summary>The held value, else +1/-1 during a pressed frame, else 0.</summary>
        public float GetAxis(string actionName)
        {
            ActionState state;
            if (!actions.TryGetValue(actionName, out state)) return 0;
            return state.held != 0 ? state.held : DownSign(actionName);
        }

        public sealed class ControllerHelper
        {
            private readonly Player player;

            internal ControllerHelper(Player player)
            {
                this.player = player;
            }

            /// <summary>The controller that gave the last input, or null before any.</summary>
            public Controller GetLastActiveController()
            {
                return player.lastActive;
            }
        }
    }
}
