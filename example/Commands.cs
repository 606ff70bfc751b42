using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BRIREVAN;
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using BRIREVAN.UI;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Starts the game on the engine and carries out the typed commands, one per line:
    /// press &lt;Menu|Action1..Action6|Up|Down|Left|Right|[-]action&gt;, hold &lt;action&gt; &lt;seconds&gt;, key &lt;KeyCode&gt;,
    /// call &lt;Component&gt;.&lt;Method&gt; [argument], set &lt;widget&gt; &lt;value&gt;, click &lt;x:y&gt;,
    /// swipe &lt;x:y&gt; &lt;North|South|East|West&gt;, wait &lt;seconds&gt;, show, quit.
    /// </summary>
    public static class Commands
    {
        /// <summary>Frames run after an input for the game to answer it.</summary>
        private const float SettleSeconds = 0.5f;
        /// <summary>The longest start: the splash gives up on its logo after 30 seconds.</summary>
        private const float StartSeconds = 40f;

        /// <summary>
        /// Loads the first scene and runs frames until a screen is up (or the game quits).
        /// </summary>
        public static void Start()
        {
            EventManager.Instance.AddListener<ScreenOpenEvent>(OnScreenOpen);
            deaths = 0;
            EventManager.Instance.AddListener<EntityDiedEvent>(e => deaths++);
            SceneManager.LoadScene("Splash");
            for (float t = 0; t < StartSeconds && !Host.IsQuitting; t += Host.FrameTime)
            {
                Host.Frame();
                if (OpenScreen != null && OpenScreen.State == ScreenState.Active)
                {
                    break;
                }
            }
        }

        /// <summary>The entities that died (and were respawned) since the start.</summary>
        private static int deaths;

        /// <summary>The open screen, or null.</summary>
        public static BRIREVAN.UI.Screen OpenScreen
        {
            get { return ScreenManager.IsOpen ? ScreenManager.Instance.screenController.Current : null; }
        }

        private static void OnScreenOpen(ScreenOpenEvent e)
        {
            Console.WriteLine("-- screen " + e.Screen.id);
        }

        /// <summary>
        /// Carries out one command line. Returns false for quit.
        /// </summary>
        public static bool Run(string line)
        {
            string[] words = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
            string argument = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (words.Length > 0 ? words[0] : "")
                {
                    case "":
                        return true;
                    case "press":
                        Press(argument);
                        break;
                    case "hold":
                        Hold(argument);
                        break;
                    case "key":
                        Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
                        break;
                    case "call":
                        Call(argument);
                        break;
                    case "set":
                        Set(argument);
                        break;
                    case "click":
                        Click(argument);
                        break;
                    case "swipe":
                        Swipe(argument);
                        break;
                    case "wait":
                        Host.RunSeconds(float.Parse(argument, CultureInfo.InvariantCulture));
                        return !Host.IsQuitting;
                    case "show":
                        Show();
                        return true;
                    case "quit":
                        Application.Quit();
                        return false;
                    default:
                        Console.WriteLine("?? unknown command: " + line);
                        return true;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("?? " + e.Message);
                return true;
            }
            Host.RunSeconds(SettleSeconds);
            return !Host.IsQuitting;
        }

        /// <summary>
        /// A Rewired action down for one frame.
        /// </summary>
        private static void Press(string name)
        {
            bool negative;
            ReInput.Press(ActionOf(name, out negative), negative);
        }

        /// <summary>
        /// A Rewired action held down for the seconds given (as a stick held over), then released.
        /// </summary>
        private static void Hold(string argument)
        {
            string[] parts = argument.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            bool negative;
            string action = ActionOf(parts[0], out negative);
            float seconds = float.Parse(parts[1], CultureInfo.InvariantCulture);
            ReInput.SetAxis(action, negative ? -1 : 1);
            Host.RunSeconds(seconds);
            ReInput.SetAxis(action, 0);
        }

        /// <summary>
        /// The Rewired action a typed name stands for: Up, Down, Right and Left are the Vertical and
        /// Horizontal axes, and a leading minus is the action's negative side (e.g. -Vertical2).
        /// </summary>
        private static string ActionOf(string name, out bool negative)
        {
            negative = name == "Down" || name == "Left" || name.StartsWith("-");
            switch (name)
            {
                case "Up": case "Down": return "Vertical";
                case "Right": case "Left": return "Horizontal";
                default: return name.TrimStart('-');
            }
        }

        /// <summary>
        /// What a button wired in a scene does: calls a public method of the active component of
        /// that type, with the argument converted to the method's parameter.
        /// </summary>
        private static void Call(string argument)
        {
            string[] parts = argument.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
            string[] names = parts[0].Split('.');
            string value = parts.Length > 1 ? parts[1] : null;
            UnityEngine.Object target = typeof(GameManager).Assembly.GetTypes()
                .Where(t => t.Name == names[0] && typeof(Component).IsAssignableFrom(t))
                .Select(t => UnityEngine.Object.FindObjectOfType(t)).FirstOrDefault(o => o != null);
            MethodInfo method = target == null ? null : target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == names[names.Length - 1] && m.GetParameters().Length == (value == null ? 0 : 1));
            if (method == null)
            {
                Console.WriteLine("?? no active " + parts[0]);
                return;
            }
            object[] args = value == null ? null : new[] { Convert(value, method.GetParameters()[0].ParameterType) };
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException, target);
            }
        }

        /// <summary>
        /// What dragging or clicking a widget of the open screen does: sets the value of the
        /// Slider, Toggle, TMP_Dropdown (option index) or InputField with that name, which fires
        /// its change event.
        /// </summary>
        private static void Set(string argument)
        {
            string[] parts = argument.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
            Component widget = Widgets().FirstOrDefault(w => w.name == parts[0] && !(w is TMP_Text) && !(w is Text)
                && w.GetComponentInParent<BRIREVAN.UI.Screen>() == OpenScreen);
            string value = parts.Length > 1 ? parts[1] : "";
            if (widget is Slider)
                ((Slider)widget).value = float.Parse(value, CultureInfo.InvariantCulture);
            else if (widget is Toggle)
                ((Toggle)widget).isOn = bool.Parse(value);
            else if (widget is TMP_Dropdown)
                ((TMP_Dropdown)widget).value = int.Parse(value, CultureInfo.InvariantCulture);
            else if (widget is InputField)
                ((InputField)widget).text = value;
            else
                Console.WriteLine("?? no widget " + parts[0] + " on the open screen");
        }

        /// <summary>
        /// A mouse click on the board's tile x:y: the mouse goes to the screen point of its token
        /// and button 0 is down for one frame.
        /// </summary>
        private static void Click(string tile)
        {
            BRIREVAN.Boards.Board board = BRIREVAN.Boards.Board.Instance;
            BRIREVAN.Tokens.Token token = board != null ? board.TokenAt(new Coordinate(tile)) : null;
            if (token == null || Camera.main == null)
            {
                Console.WriteLine("?? no token at " + tile);
                return;
            }
            Host.SetMousePosition(Camera.main.WorldToScreenPoint(token.transform.position));
            Host.PressKey(KeyCode.Mouse0);
        }

        /// <summary>
        /// A finger's swipe from the board's tile x:y one tile toward the compass direction: the
        /// EasyTouch gestures from its token's screen point to the neighbour's.
        /// </summary>
        private static void Swipe(string argument)
        {
            string[] parts = argument.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            BRIREVAN.Boards.Board board = BRIREVAN.Boards.Board.Instance;
            var from = new Coordinate(parts[0]);
            Coordinate to = board != null ? board.CoordinateAt(from, (Compass)Enum.Parse(typeof(Compass), parts[1], true)) : null;
            if (to == null || board.TokenAt(from) == null || Camera.main == null)
            {
                Console.WriteLine("?? no swipe from " + parts[0] + " " + parts[1]);
                return;
            }
            Vector3 start = Camera.main.WorldToScreenPoint(board.TokenAt(from).transform.position);
            Vector3 end = Camera.main.WorldToScreenPoint(board.transform.TransformPoint(new Vector3(to.X * board.tileSize, to.Y * board.tileSize, 0f)));
            EasyTouch.Swipe(start, end);
        }

        private static object Convert(string value, Type type)
        {
            return type.IsEnum ? Enum.Parse(type, value, true) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Prints what the screen shows: the game state, the open screen and its active texts and
        /// widgets, then the texts and widgets of the scenes outside the screens (the HUD).
        /// </summary>
        public static void Show()
        {
            GameManager game = Singleton<GameManager>.Instance;
            Console.WriteLine("game: " + (game != null ? game.State.ToString() : "none"));
            if (BRIREVAN.Boards.Board.Instance != null)
            {
                ShowBoard(BRIREVAN.Boards.Board.Instance);
            }
            BRIREVAN.Controllers.PlayerController walker = UnityEngine.Object.FindObjectOfType<BRIREVAN.Controllers.PlayerController>();
            if (walker != null)
            {
                // The walker of Puz: where it is, whether it stands on something, which way
                // gravity pulls and how many deaths it was respawned from.
                Vector3 position = walker.transform.position;
                Vector3 gravity = Physics.gravity;
                string pull = Math.Abs(gravity.x) > Math.Abs(gravity.y) ? (gravity.x > 0 ? "Right" : "Left") : (gravity.y > 0 ? "Up" : "Down");
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "player: ({0:0.##}, {1:0.##})  grounded {2}  gravity {3}  deaths {4}",
                    position.x, position.y, walker.Player.Grounded, pull, deaths));
            }
            BRIREVAN.Network.NetworkManager network = BRIREVAN.Network.NetworkManager.Instance;
            if (network != null && network.Mode != BRIREVAN.Network.NetworkMode.None)
            {
                // A LAN game: this side's mode, the network's state, its participants and the
                // handler's state.
                Console.WriteLine(string.Format("network: {0} {1}  participants {2}  {3}", network.Mode, network.NetworkController.State,
                    string.Join(" ", network.NetworkController.Participants.Select(p => p.PlayerId)), network.GetComponent<BRIREVAN.Campaigns.CampaignNetworkHandler>().State));
            }
            BRIREVAN.UI.Screen screen = OpenScreen;
            Console.WriteLine("screen: " + (screen != null ? screen.id + " (" + screen.State + ")" : "none"));
            foreach (Component widget in Widgets().Where(w => screen != null && w.GetComponentInParent<BRIREVAN.UI.Screen>() == screen))
            {
                Console.WriteLine("  " + Describe(widget));
            }
            Console.WriteLine("hud:");
            foreach (Component widget in Widgets().Where(w => w.GetComponentInParent<BRIREVAN.UI.Screen>() == null))
            {
                Console.WriteLine("  " + Describe(widget));
            }
        }

        /// <summary>
        /// The board's state, level, turn, score, the pebbles the HUD shows (else the level's magic
        /// squares) and the moves left,
        /// then its stone numbers row by row from the top: [n] is the cursor, n* a highlighted tile.
        /// </summary>
        private static void ShowBoard(BRIREVAN.Boards.Board board)
        {
            BRIREVAN.Huds.Zen.Hud hud = UnityEngine.Object.FindObjectOfType<BRIREVAN.Huds.Zen.Hud>();
            Console.WriteLine(string.Format("board: {0}  level {1}  turn {2}  score {3}  pebbles {4}  moves {5}",
                board.State, board.Level.Number, board.Level.Turn, board.Player.Score, hud != null ? hud.ActivePebbleCount : board.Level.MagicSquares,
                board.State == BRIREVAN.Boards.BoardState.Ready ? board.Moves.Count.ToString() : "-"));
            var poker = board as BRIREVAN.Boards.Poker.Board;
            if (board.Campaign.Players.Count > 1 || poker != null)
            {
                // Each player's score (on the Poker board also the hole card and the hands), whose
                // turn it is, and at the end of the level the winner.
                var notation = new BRIREVAN.Boards.Poker.CardNotationSerializer();
                Console.WriteLine("players: " + string.Join(", ", board.Campaign.Players.Where(p => p.Kind != BRIREVAN.Players.PlayerKind.None).Select(p => p.Id + " " + p.Score
                    + (poker != null && poker.HoleCards.ContainsKey(p.Id) ? " hole " + notation.ToNotation(poker.HoleCards[p.Id]) : "")
                    + (p is BRIREVAN.Players.Poker.Player ? " hands [" + string.Join(" ", ((BRIREVAN.Players.Poker.Player)p).Hands) + "]" : "")))
                    + "  turn of " + board.Player.Id);
                if (board.State == BRIREVAN.Boards.BoardState.LevelingUp || board.State == BRIREVAN.Boards.BoardState.GameOver)
                {
                    Console.WriteLine("winner: " + board.Campaign.Players.OrderByDescending(p => p.Score).First().Id);
                }
            }
            Coordinate[] tiles = board.ActiveTiles.Select(key => new Coordinate(key)).ToArray();
            for (int y = tiles.Max(c => c.Y); y >= 0; y--)
            {
                string line = y + " ";
                for (int x = 0; x <= tiles.Max(c => c.X); x++)
                {
                    var coordinate = new Coordinate(x, y);
                    BRIREVAN.Tokens.Token token = board.TokenAt(coordinate);
                    string cell = Cell(token) + (board.HighlightedTiles.Contains(coordinate.Key) ? "*" : "");
                    line += (board.Cursor.Coordinate == coordinate ? "[" + cell + "]" : " " + cell + " ").PadRight(poker != null ? 6 : 4);
                }
                Console.WriteLine(line.TrimEnd());
            }
            Console.WriteLine("   " + string.Join("   ", Enumerable.Range(0, tiles.Max(c => c.X) + 1)));
        }

        /// <summary>
        /// A token as the board shows it: a card by rank, suit and owner (Poker's notation, e.g.
        /// "QhP1"), a Jugo particle by its number, a proto by P and its number, a void as V, else
        /// its number, or the capitals of its flavour (C circle, BC Booby circle, T triangle,
        /// BT Booby triangle).
        /// </summary>
        private static string Cell(BRIREVAN.Tokens.Token token)
        {
            if (token == null)
            {
                return ".";
            }
            if (token.Kind == BRIREVAN.Tokens.TokenKind.Card)
            {
                return new BRIREVAN.Boards.Poker.CardNotationSerializer().ToNotation(token.Serializer);
            }
            if (token.Kind == BRIREVAN.Tokens.TokenKind.Proto || token.Kind == BRIREVAN.Tokens.TokenKind.Void)
            {
                return token.Kind == BRIREVAN.Tokens.TokenKind.Void ? "V" : "P" + token.Number;
            }
            BRIREVAN.Tokens.TokenFlavor flavor = token.Serializer.Flavor;
            return flavor == BRIREVAN.Tokens.TokenFlavor.None || token.Kind == BRIREVAN.Tokens.TokenKind.Particle ? token.Number.ToString() : new string(flavor.ToString().Where(char.IsUpper).ToArray());
        }

        private static Component[] Widgets()
        {
            return UnityEngine.Object.FindObjectsOfType<Text>().Cast<Component>()
                .Concat(UnityEngine.Object.FindObjectsOfType<TMP_Text>())
                .Concat(UnityEngine.Object.FindObjectsOfType<Toggle>())
                .Concat(UnityEngine.Object.FindObjectsOfType<Slider>())
                .Concat(UnityEngine.Object.FindObjectsOfType<TMP_Dropdown>())
                .Concat(UnityEngine.Object.FindObjectsOfType<InputField>())
                .Where(w => ((Behaviour)w).isActiveAndEnabled).ToArray();
        }

        private static string Describe(Component widget)
        {
            string value =
                widget is Text ? ((Text)widget).text :
                widget is TMP_Text ? ((TMP_Text)widget).text :
                widget is Toggle ? (((Toggle)widget).isOn ? "[x]" : "[ ]") :
                widget is Slider ? ((Slider)widget).value.ToString(CultureInfo.InvariantCulture) :
                widget is TMP_Dropdown ? ((TMP_Dropdown)widget).options.ElementAtOrDefault(((TMP_Dropdown)widget).value)?.text :
                ((InputField)widget).text;
            return widget.name + ": " + (value ?? "").Replace("\n", " / ");
        }
    }
}
