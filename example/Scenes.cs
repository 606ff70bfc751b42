using System;
using BRIREVAN;
using BRIREVAN.Animations;
using BRIREVAN.Boards;
using BRIREVAN.Commands;
using BRIREVAN.Events;
using BRIREVAN.Huds;
using BRIREVAN.Levels;
using BRIREVAN.Localization;
using BRIREVAN.Scenes;
using BRIREVAN.Screens;
using BRIREVAN.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The scene table: for each scene name the game loads, the root objects the Unity scene holds,
    /// with the project's components wired as the scene wires them. The program and the tests
    /// register the same table.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Registers every scene with the engine. Each load is announced on the console.
        /// </summary>
        public static void Register()
        {
            Add("Splash", Splash);
            Add("Start", Start);
            Add("ScreenManager", ScreenManager);
            Add("BoardZen", BoardZen);
        }

        private static void Add(string name, Action build)
        {
            Host.RegisterScene(name, () =>
            {
                Console.WriteLine("-- scene " + name);
                build();
            });
        }

        /// <summary>
        /// The first scene: the studio logo, then the Start scene.
        /// </summary>
        private static void Splash()
        {
            SplashScene scene = Add<SplashScene>(null, "Scene");
            scene.id = ScreenId.Splash;
            scene.Flags = ScreenFlags.NotStackable;
            scene.animations = new SplashScene.Animations();
            scene.BRIREVANLogo = Add<BRIREVANLogo>(scene, "BRIREVANLogo");
            scene.BRIREVANLogo.logoBG = Add<Image>(scene.BRIREVANLogo, "LogoBG");
            scene.BRIREVANLogo.logoFG = Add<Image>(scene.BRIREVANLogo, "LogoFG");
        }

        /// <summary>
        /// The start scene opens the Start menu.
        /// </summary>
        private static void Start()
        {
            Add<StartScene>(null, "Scene").id = ScreenId.Start;
        }

        /// <summary>
        /// The screen manager and the screens the application manifest places in its scene. Screens
        /// wait inactive until opened; their animator goes from "Open" to "Closed" with the Open flag.
        /// </summary>
        private static void ScreenManager()
        {
            ScreenManager screenManager = Add<ScreenManager>(null, "ScreenManager");

            StartScreen start = AddScreen<StartScreen>(screenManager, "StartScreen", ScreenId.Start);
            Button play = Add<Button>(start, "ButtonPlay");
            play.onClick.AddListener(start.OnPlay);
            LocalizedTextUGUI label = Add<LocalizedTextUGUI>(play, "TextPlay");
            label.text = label.gameObject.AddComponent<Text>();
        }

        /// <summary>
        /// The Zen game: the board scene and its buttons; the board of stones ("Zen/Token", with
        /// "Zen/Marker" on highlighted tiles) with its score, overlay line, hints and level-up
        /// slide; the HUD with the magic-square pebbles, superstones, prompt line and level badge.
        /// </summary>
        private static void BoardZen()
        {
            BoardScene scene = Add<BoardScene>(null, "Scene");
            scene.id = ScreenId.Game;
            scene.buttonMenu = AddButton(scene, "ButtonMenu", scene.OnMenuButton, out scene.selectableButtonMenu);
            scene.buttonHint = AddButton(scene, "ButtonHint", scene.OnHintButton, out scene.selectableButtonHint);
            scene.buttonGuide = AddButton(scene, "ButtonGuide", scene.OnGuideButton, out scene.selectableButtonGuide);
            scene.buttonLevel = AddButton(scene, "ButtonLevel", scene.OnLevelButton, out scene.selectableButtonLevel);
            scene.buttonReplay = AddButton(scene, "ButtonReplay", () => EventManager.Instance.Raise(new GamePlayCommandEvent
            {
                Handled = false,
                ContentId = Singleton<GameManager>.Instance.Campaign.Level.Id
            }), out scene.selectableButtonReplay);

            BRIREVAN.Boards.Zen.Board board = Add<BRIREVAN.Boards.Zen.Board>(scene, "Board");
            board.tokenPrefab = Resources.Load<GameObject>("Zen/Token");
            board.prefabs.marker = Resources.Load<GameObject>("Zen/Marker");
            board.animations = new BoardAnimations
            {
                swapDuration = 0.25f, clearDuration = 0.25f, moveDuration = 0.25f, highlightClearDuration = 0.5f
            };
            board.gameObject.AddComponent<BRIREVAN.Boards.Zen.BoardScore>();
            board.gameObject.AddComponent<BoardHint>();
            board.gameObject.AddComponent<BoardLevelUp>();
            BRIREVAN.Boards.Zen.BoardOverlay overlay = board.gameObject.AddComponent<BRIREVAN.Boards.Zen.BoardOverlay>();
            overlay.messageText = AddMessageText(board, "Overlay");

            BRIREVAN.Huds.Zen.Hud hud = Add<BRIREVAN.Huds.Zen.Hud>(scene, "Hud");
            hud.animations = new BRIREVAN.Huds.Zen.Hud.Animations { moveDuration = 0.5f };
            hud.pebbles = new System.Collections.Generic.List<Image>();
            hud.superstones = new System.Collections.Generic.List<Image>();
            for (int i = 1; i <= 4; i++)
            {
                hud.pebbles.Add(Add<Image>(hud, "Pebble" + i));
                hud.superstones.Add(Add<Image>(hud, "Superstone" + i));
            }
            AddMessageText(hud, "Prompt").gameObject.AddComponent<HudPrompt>();
            HudActions actions = hud.gameObject.AddComponent<HudActions>();
            actions.levelBadge = Add<LevelBadge>(hud, "LevelBadge");
            actions.levelBadge.star1 = AddStar(actions.levelBadge, "Star1");
            actions.levelBadge.star2 = AddStar(actions.levelBadge, "Star2");
            actions.levelBadge.star3 = AddStar(actions.levelBadge, "Star3");
        }

        private static Button AddButton(Component parent, string name, UnityEngine.Events.UnityAction onClick, out SelectableController selectable)
        {
            Button button = Add<Button>(parent, name);
            button.onClick.AddListener(onClick);
            selectable = button.gameObject.AddComponent<SelectableController>();
            return button;
        }

        private static MessageText AddMessageText(Component parent, string name)
        {
            TextMeshProUGUI text = Add<TextMeshProUGUI>(parent, name);
            return text.gameObject.AddComponent<MessageText>();
        }

        private static LevelStar AddStar(Component parent, string name)
        {
            LevelStar star = Add<LevelStar>(parent, name);
            star.colors = new LevelStar.StarColors();
            star.star = star.gameObject.AddComponent<Image>();
            return star;
        }

        private static T AddScreen<T>(Component parent, string name, ScreenId id) where T : BRIREVAN.UI.Screen
        {
            T screen = Add<T>(parent, name);
            screen.id = id;
            screen.animator = screen.GetComponent<Animator>();
            screen.animator.defaultState = "Closed";
            screen.animator.boolStates.Add(new Animator.BoolState { parameter = "Open", whenTrue = "Open", whenFalse = "Closed" });
            screen.gameObject.SetActive(false);
            return screen;
        }

        /// <summary>
        /// A new object with the component, under the parent's object (a root when null).
        /// </summary>
        private static T Add<T>(Component parent, string name) where T : Component
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            return go.AddComponent<T>();
        }
    }
}
