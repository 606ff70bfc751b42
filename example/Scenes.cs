using System;
using BRIREVAN;
using BRIREVAN.Achievements;
using BRIREVAN.Animations;
using BRIREVAN.Boards;
using BRIREVAN.Commands;
using BRIREVAN.Events;
using BRIREVAN.Huds;
using BRIREVAN.Leaderboards;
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
            Add("Playback", Playback);
            Add("Board", Board);
            Add("RoomPoker", RoomPoker);
            Add("BoardJugo", BoardJugo);
            Add("Puz1", () => Puz("Puz1"));
            Add("Bots1", () => Puz("Bots1"));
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
        /// A button that opens another screen calls Screen.OpenScreen with the screen's name; the
        /// labels are localized by their names.
        /// </summary>
        private static void ScreenManager()
        {
            ScreenManager screenManager = Add<ScreenManager>(null, "ScreenManager");

            StartScreen start = AddScreen<StartScreen>(screenManager, "StartScreen", ScreenId.Start);
            AddButton(start, "Play", start.OnPlay);

            var mainMenu = AddScreen<BRIREVAN.Screens.Zen.MainMenuScreen>(screenManager, "MainMenuScreen", ScreenId.MainMenu);
            foreach (ScreenId id in new[] { ScreenId.Game, ScreenId.NewGame, ScreenId.LevelSelect, ScreenId.Leaderboards, ScreenId.Achievements,
                ScreenId.Settings, ScreenId.Video, ScreenId.Audio, ScreenId.Controls, ScreenId.About, ScreenId.More, ScreenId.RefillPlays, ScreenId.Start })
            {
                AddButton(mainMenu, id.ToString(), () => mainMenu.OpenScreen(id.ToString()));
            }

            if (BRIREVAN.Products.Product.ProductCode == ProductCode.Zen)
            {
                var newGame = AddScreen<BRIREVAN.Screens.Zen.NewGameScreen>(screenManager, "NewGameScreen", ScreenId.NewGame);
                AddButton(newGame, "ResetScore", newGame.OnResetScore);
                AddButton(newGame, "ResetAll", newGame.OnResetAll);
            }
            else
            {
                // The other products choose a campaign: a button for each the product has.
                var newGame = AddScreen<BRIREVAN.UI.Screen>(screenManager, "NewGameScreen", ScreenId.NewGame);
                for (int number = 1; number <= 4; number++)
                {
                    var campaign = AddButton(newGame, "Campaign" + number, null).gameObject.AddComponent<BRIREVAN.Campaigns.CampaignButton>();
                    campaign.campaignNumber = number;
                    campaign.GetComponent<Button>().onClick.AddListener(campaign.LoadCampaign);
                }
            }

            // The players of a local game: each Local, AI (or Remote, None) as CampaignPlayerConfig offers.
            PlayerConfigScreen players = AddScreen<PlayerConfigScreen>(screenManager, "PlayerConfigScreen", ScreenId.PlayerConfig);
            for (int number = 1; number <= 4; number++)
            {
                var config = AddButton(players, "Player" + number, null).gameObject.AddComponent<BRIREVAN.Campaigns.CampaignPlayerConfig>();
                config.PlayerId = "P" + number;
                config.label = config.GetComponentInChildren<Text>();
                config.checkboxLocal = AddToggle(config, "CheckboxLocal" + number, config.OnCheckboxLocal, "CheckboxLocal");
                config.checkboxAI = AddToggle(config, "CheckboxAI" + number, config.OnCheckboxAI, "CheckboxAI");
                config.checkboxRemote = AddToggle(config, "CheckboxRemote" + number, config.OnCheckboxRemote, "CheckboxRemote");
                config.checkboxNone = AddToggle(config, "CheckboxNone" + number, config.OnCheckboxNone, "CheckboxNone");
            }
            AddButton(players, "OK", players.OnOK);

            // A game over the LAN: the host's address (the field), create a game or join one; the
            // launcher shows the network's hints until the game starts.
            LANConfigScreen lan = AddScreen<LANConfigScreen>(screenManager, "LANConfigScreen", ScreenId.LANConfig);
            lan.inputHost = Add<InputField>(lan, "InputHost");
            lan.inputHost.textComponent = Add<Text>(lan.inputHost, "Text");
            AddButton(lan, "CreateNew", lan.OnCreateNew);
            AddButton(lan, "Join", lan.OnJoin);
            AddButton(lan, "Connect", lan.OnConnect);
            var launcher = AddScreen<LANLanucherScreen>(screenManager, "LANLauncherScreen", ScreenId.LANLauncher);
            AddMessageText(launcher, "HintLine").gameObject.AddComponent<HintController>();

            var poem = AddScreen<BRIREVAN.Screens.Zen.PoemScreen>(screenManager, "PoemScreen", ScreenId.Poem);
            poem.dynamicText = new BRIREVAN.Screens.Zen.PoemScreen.DynamicText
            {
                title = AddMessageText(poem, "Title"),
                number = AddMessageText(poem, "Number"),
                english = AddMessageText(poem, "English"),
                original = AddMessageText(poem, "Original"),
                commentary = AddMessageText(poem, "Commentary")
            };
            poem.buttonPrevious = AddButton(poem, "Previous", poem.OnPrevious);
            poem.buttonNext = AddButton(poem, "Next", poem.OnNext);
            Add<Breadcrumbs>(poem, "Breadcrumbs").crumbPrefab = Prefab<Image>("Crumb", crumb => { }).gameObject;

            LevelSelect(AddScreen<LevelSelectScreen>(screenManager, "LevelSelectScreen", ScreenId.LevelSelect));
            Leaderboards(AddScreen<LeaderboardsScreen>(screenManager, "LeaderboardsScreen", ScreenId.Leaderboards));

            AchievementsScreen achievements = AddScreen<AchievementsScreen>(screenManager, "AchievementsScreen", ScreenId.Achievements);
            achievements.badgePrefab = Resources.Load<GameObject>("Base/AchievementBadge");
            achievements.badgePanel = new GameObject("BadgePanel");
            achievements.badgePanel.transform.SetParent(achievements.transform, false);
            AddButton(achievements, "Reset", achievements.OnReset);

            SettingsScreen settings = AddScreen<SettingsScreen>(screenManager, "SettingsScreen", ScreenId.Settings);
            settings.dropdownLanguage = AddDropdown(settings, "DropdownLanguage", settings.OnLanguage);
            settings.checkboxShowBackgroundAnimations = AddToggle(settings, "CheckboxShowBackgroundAnimations", on => settings.OnShowBackgroundAnimations());
            settings.checkboxShowScore = AddToggle(settings, "CheckboxShowScore", on => settings.OnShowScore());
            settings.checkboxShowTips = AddToggle(settings, "CheckboxShowTips", on => settings.OnShowTips());
            settings.checkboxAllowAnonymousUsageStats = AddToggle(settings, "CheckboxAllowAnonymousUsageStats", on => settings.OnAllowAnonymousUsageStats());
            settings.checkboxSocialPlatformLogin = AddToggle(settings, "CheckboxSocialPlatformLogin", on => settings.OnSocialPlatformLogin());
            settings.checkboxRunInBackground = AddToggle(settings, "CheckboxRunInBackground", on => settings.OnRunInBackground());
            AddButton(settings, "ResetTips", settings.ResetTips);

            VideoScreen video = AddScreen<VideoScreen>(screenManager, "VideoScreen", ScreenId.Video);
            video.dropdownQuality = AddDropdown(video, "DropdownQuality", video.OnQuality);
            video.dropdownResolution = AddDropdown(video, "DropdownResolution", video.OnResolution);
            video.checkboxFullscreen = AddToggle(video, "CheckboxFullscreen", video.OnFullscreen);
            video.checkboxVSync = AddToggle(video, "CheckboxVSync", video.OnVsync);
            video.buttonApply = AddButton(video, "Apply", video.Save).GetComponent<SelectableController>();

            AudioScreen audio = AddScreen<AudioScreen>(screenManager, "AudioScreen", ScreenId.Audio);
            audio.sliderMusicVolume = AddSlider(audio, "SliderMusicVolume", 0, 1, audio.OnScrollMusicVolume);
            audio.sliderAmbientVolume = AddSlider(audio, "SliderAmbientVolume", 0, 1, audio.OnScrollAmbientVolume);
            audio.sliderSFXVolume = AddSlider(audio, "SliderSFXVolume", 0, 1, audio.OnScrollSFXVolume);

            ControlsScreen controls = AddScreen<ControlsScreen>(screenManager, "ControlsScreen", ScreenId.Controls);
            controls.checkboxInvertYAxis = AddToggle(controls, "CheckboxInvertYAxis", on => controls.OnInvertYAxis());
            controls.sliderMouseScroll = AddSlider(controls, "SliderMouseScroll", 1, 100, controls.OnSlideMouseScroll);

            AboutScreen about = AddScreen<AboutScreen>(screenManager, "AboutScreen", ScreenId.About);
            about.textMain = Add<Text>(about, "TextMain");
            about.textMain.text = "A game by {0}.\nhttp://studio.example";

            MoreScreen more = AddScreen<MoreScreen>(screenManager, "MoreScreen", ScreenId.More);
            more.hiddenOnBrandingEnabled = new System.Collections.Generic.List<GameObject>();
            AddButton(more, "Games", more.OnBRIREVANGames);
            AddButton(more, "FAQ", more.OnFAQ);
            AddButton(more, "Zen", more.OnFourtexZen);

            RefillPlaysScreen refill = AddScreen<RefillPlaysScreen>(screenManager, "RefillPlaysScreen", ScreenId.RefillPlays);
            AddButton(refill, "WatchAd", refill.OnWatchAd);

            StandbyAdScreen standby = AddScreen<StandbyAdScreen>(screenManager, "StandbyAdScreen", ScreenId.StandbyAd);
            standby.textNotice = Add<Text>(standby, "TextNotice");
            standby.backButton = AddButton(standby, "Back", () => EventManager.Instance.Raise(new BRIREVAN.Events.UI.MenuBackEvent())).gameObject;

            ModalWaitScreen wait = AddScreen<ModalWaitScreen>(screenManager, "ModalWaitScreen", ScreenId.ModalWait);
            AddButton(wait, "Cancel", wait.OnCancel);
        }

        /// <summary>
        /// The level list: the kinds of level as toggles, the scroller with one cell per level of
        /// the chosen kind (each with its position, caption, icon, stars and Play), and what shows
        /// while loading or when there are none.
        /// </summary>
        private static void LevelSelect(LevelSelectScreen screen)
        {
            LevelSelectViewController view = Add<LevelSelectViewController>(screen, "LevelSelectViewController");
            view.checkboxTutorial = AddToggle(view, "CheckboxTutorial", on => view.OnLevelKindTutorial(view.checkboxTutorial));
            view.checkboxCampaign = AddToggle(view, "CheckboxCampaign", on => view.OnLevelKindCampaign(view.checkboxCampaign));
            view.checkboxDaily = AddToggle(view, "CheckboxDaily", on => view.OnLevelKindDaily(view.checkboxDaily));
            view.checkboxWorkshop = AddToggle(view, "CheckboxWorkshop", on => view.OnLevelKindWorkshop(view.checkboxWorkshop));
            view.textLevelKindDescription = Add<TextMeshProUGUI>(view, "TextLevelKindDescription");
            view.scroller = Add<EnhancedUI.EnhancedScroller.EnhancedScroller>(view, "Scroller");
            view.cellSize = 100;
            AddNoData(view);

            LevelSelectCellView cell = Prefab<LevelSelectCellView>("LevelSelectCell", prefab =>
            {
                prefab.cellIdentifier = "Level";
                prefab.levelCount = Add<Text>(prefab, "LevelCount");
                prefab.textCaption = Add<TextMeshProUGUI>(prefab, "TextCaption");
                prefab.textLocked = Add<Text>(prefab, "TextLocked");
                prefab.levelIcon = Add<Image>(prefab, "LevelIcon");
                prefab.starContainer = new GameObject("Stars");
                prefab.starContainer.transform.SetParent(prefab.transform, false);
                prefab.stars1 = Add<Image>(prefab.starContainer.transform, "Star1");
                prefab.stars2 = Add<Image>(prefab.starContainer.transform, "Star2");
                prefab.stars3 = Add<Image>(prefab.starContainer.transform, "Star3");
                prefab.buttonPlay = Add<Button>(prefab, "ButtonPlay").gameObject.AddComponent<SelectableController>();
            });
            view.cellViewPrefab = cell;
        }

        /// <summary>
        /// The local leaderboards: the title dropdown of the boards, the Perfect toggle, the kind
        /// dropdown (hidden by the view), and the scroller with one cell per rank (rank, name,
        /// score, moves, stars and the replay button).
        /// </summary>
        private static void Leaderboards(LeaderboardsScreen screen)
        {
            LeaderboardViewController view = Add<LeaderboardViewController>(screen, "LeaderboardViewController");
            view.checkboxPerfectGame = AddToggle(view, "CheckboxPerfectGame", on => view.OnLeaderboardGroupPerfect(view.checkboxPerfectGame));
            view.dropdownTitle = AddDropdown(view, "DropdownTitle", view.OnTitle);
            view.gameObjectLeaderboardKind = new GameObject("LeaderboardKind");
            view.gameObjectLeaderboardKind.transform.SetParent(view.transform, false);
            view.dropdownType = AddDropdown(view.gameObjectLeaderboardKind.transform, "DropdownType", view.OnType);
            foreach (string kind in new[] { "Local", "Global", "Global (me)", "Friends" })
            {
                view.dropdownType.options.Add(new TMP_Dropdown.OptionData(kind));
            }
            view.leaderboardImage = Add<Image>(view, "LeaderboardImage");
            view.scroller = Add<EnhancedUI.EnhancedScroller.EnhancedScroller>(view, "Scroller");
            view.cellSize = 100;
            AddNoData(view);
            view.cellViewPrefab = Prefab<LeaderboardCellView>("LeaderboardCell", prefab =>
            {
                prefab.cellIdentifier = "Score";
                prefab.textRank = Add<Text>(prefab, "Rank");
                prefab.textUserId = Add<Text>(prefab, "Name");
                prefab.textScore = Add<Text>(prefab, "Score");
                prefab.textPlayback = Add<Text>(prefab, "Moves");
                prefab.buttonPlayback = Add<Button>(prefab, "ButtonPlayback").gameObject.AddComponent<SelectableController>();
                prefab.starContainer = new GameObject("Stars");
                prefab.starContainer.transform.SetParent(prefab.transform, false);
                prefab.stars1 = Add<Image>(prefab.starContainer.transform, "Star1");
                prefab.stars2 = Add<Image>(prefab.starContainer.transform, "Star2");
                prefab.stars3 = Add<Image>(prefab.starContainer.transform, "Star3");
            });
        }

        /// <summary>
        /// What a scroller view shows while fetching (a spinner) or when it has no cells: the
        /// no-data text and the info button, all hidden at first.
        /// </summary>
        private static void AddNoData(BRIREVAN.Scrollers.ViewControllerBase view)
        {
            view.viewControllerNoData = Add<BRIREVAN.Scrollers.ViewControllerNoData>(view, "NoData");
            view.viewControllerNoData.spinner = new GameObject("Spinner");
            view.viewControllerNoData.spinner.transform.SetParent(view.viewControllerNoData.transform, false);
            view.viewControllerNoData.spinner.SetActive(false);
            view.viewControllerNoData.textNoData = AddLabel(view.viewControllerNoData, "TextNoData");
            view.viewControllerNoData.textNoData.gameObject.SetActive(false);
            view.viewControllerNoData.buttonInfo = AddButton(view.viewControllerNoData, "Info", view.OnButtonInfo);
            view.viewControllerNoData.buttonInfo.gameObject.SetActive(false);
        }

        /// <summary>
        /// The playback controls, which the manifest places in the "Playback" scene: a screen with
        /// play, pause, step, slower, faster, restart and quit (each selectable in the states of
        /// the command player that allow it), the progress "i/n", shown while a recording is
        /// loaded; F8 steps and F9 plays. Quit goes back to the screen the replay was started from.
        /// </summary>
        private static void Playback()
        {
            BRIREVAN.UI.Screen screen = AddScreen<BRIREVAN.UI.Screen>(null, "PlaybackScreen", ScreenId.Playback);
            // Like the playback scene, the screen stays out of the menu history.
            screen.Flags = ScreenFlags.NotStackable;
            CommandPlayerVisibility visibility = screen.gameObject.AddComponent<CommandPlayerVisibility>();
            visibility.container = new GameObject("Controls");
            visibility.container.transform.SetParent(screen.transform, false);
            Transform controls = visibility.container.transform;
            CommandPlayerState[] idle = { CommandPlayerState.Ready, CommandPlayerState.Paused };
            CommandPlayerState[] loaded = { CommandPlayerState.Ready, CommandPlayerState.Paused, CommandPlayerState.Playing,
                CommandPlayerState.Stepping, CommandPlayerState.Finished };
            CommandPlayerInputHandler input = controls.gameObject.AddComponent<CommandPlayerInputHandler>();
            input.buttonPlay = AddPlaybackButton(controls, "Play", c => c.OnPlay, CommandPlayerButtonKind.None, idle);
            input.buttonPause = AddPlaybackButton(controls, "Pause", c => c.OnPause, CommandPlayerButtonKind.None, CommandPlayerState.Playing);
            input.buttonStep = AddPlaybackButton(controls, "Step", c => c.OnStep, CommandPlayerButtonKind.None, idle);
            AddPlaybackButton(controls, "Slower", c => c.OnSlower, CommandPlayerButtonKind.Slower, loaded);
            AddPlaybackButton(controls, "Faster", c => c.OnFaster, CommandPlayerButtonKind.Faster, loaded);
            input.buttonReload = AddPlaybackButton(controls, "Reload", c => c.OnReload, CommandPlayerButtonKind.None, CommandPlayerState.Paused, CommandPlayerState.Finished);
            AddPlaybackButton(controls, "Quit", c => c.OnQuit, CommandPlayerButtonKind.None, loaded);
            Add<CommandPlayerProgressController>(controls, "Progress").text = Add<Text>(controls, "TextProgress");
        }

        /// <summary>
        /// A command player button: its controller of that kind, selectable in those states, and
        /// the controller's method that its click calls.
        /// </summary>
        private static GameObject AddPlaybackButton(Component parent, string name, Func<CommandPlayerButtonController, UnityEngine.Events.UnityAction> onClick,
            CommandPlayerButtonKind kind, params CommandPlayerState[] selectableIf)
        {
            Button button = AddButton(parent, name, null);
            CommandPlayerButtonController controller = button.gameObject.AddComponent<CommandPlayerButtonController>();
            controller.kind = kind;
            controller.selectableIf = new System.Collections.Generic.List<CommandPlayerState>(selectableIf);
            button.onClick.AddListener(onClick(controller));
            return button.gameObject;
        }

        /// <summary>
        /// The board scene of the game (id Game) with its five buttons and their hints.
        /// </summary>
        private static BoardScene AddBoardScene()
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
            scene.selectableButtonMenu.hint = "Menu";
            scene.selectableButtonHint.hint = "Show a move";
            scene.selectableButtonLevel.hint = "Levels";
            scene.selectableButtonReplay.hint = "Replay the level";
            return scene;
        }

        /// <summary>
        /// The camera looks down on the 8 x 8 tiles (one unit each, from the origin).
        /// </summary>
        private static void AddCamera(Component scene)
        {
            Camera camera = Add<Camera>(scene, "Main Camera");
            camera.tag = "MainCamera";
            camera.orthographic = true;
            camera.orthographicSize = 4.5f;
            camera.transform.position = new Vector3(3.5f, 3.5f, -10f);
        }

        /// <summary>
        /// The board of Core and Booby, as the product picks it (Booby's magic squares are the
        /// 2 x 2 squares of its central regions): the board scene and its buttons, the board with
        /// its score, the camera, the canvas and the prompt line.
        /// </summary>
        private static void Board()
        {
            BoardScene scene = AddBoardScene();
            bool booby = BRIREVAN.Products.Product.ProductCode == ProductCode.Booby;
            BRIREVAN.Boards.Board board = booby ? (BRIREVAN.Boards.Board)Add<BRIREVAN.Boards.Booby.Board>(scene, "Board") : Add<BRIREVAN.Boards.Core.Board>(scene, "Board");
            board.tokenPrefab = Resources.Load<GameObject>(BRIREVAN.Products.Product.ProductCode + "/Token");
            board.animations = new BoardAnimations
            {
                swapDuration = 0.25f, clearDuration = 0.25f, moveDuration = 0.25f, highlightClearDuration = 0.5f
            };
            if (booby)
            {
                board.magicSquareSize = 2;
                board.gameObject.AddComponent<BRIREVAN.Boards.Booby.BoardScore>();
            }
            else
            {
                board.gameObject.AddComponent<BRIREVAN.Boards.Core.BoardScore>();
            }
            AddCamera(scene);
            Add<Canvas>(scene, "Canvas").tag = "MainCanvas";
            AddMessageText(scene, "Prompt").gameObject.AddComponent<HudPrompt>();
        }

        /// <summary>
        /// The Poker room: the board scene and its buttons; the board of cards ("Poker/Token") with
        /// its pickup animation and hand score; the computer player; the camera; the touch sound;
        /// the progress bar of the hands left in the deck; the console that lists scores and
        /// hands; the prompt line.
        /// </summary>
        private static void RoomPoker()
        {
            BoardScene scene = AddBoardScene();
            var board = Add<BRIREVAN.Boards.Poker.Board>(scene, "Board");
            board.tokenPrefab = Resources.Load<GameObject>("Poker/Token");
            board.animations = new BoardAnimations
            {
                swapDuration = 0.25f, clearDuration = 0.25f, moveDuration = 0.25f, highlightClearDuration = 0.5f, highlightDuration = 0.25f
            };
            board.gameObject.AddComponent<BRIREVAN.Boards.Poker.BoardScore>();
            board.gameObject.AddComponent<BRIREVAN.Boards.Poker.BoardPickupAnimation>();
            Add<BRIREVAN.AI.Poker.AIManager>(scene, "AI");
            AddCamera(scene);
            Canvas canvas = Add<Canvas>(scene, "Canvas");
            canvas.tag = "MainCanvas";

            BRIREVAN.Audio.Poker.TokenTouchTrack touch = Add<AudioSource>(scene, "TokenTouchTrack").gameObject.AddComponent<BRIREVAN.Audio.Poker.TokenTouchTrack>();
            touch.GetComponent<AudioSource>().clip = AudioClip.Create("card-touch", 0.5f);
            touch.MasterVolume = BRIREVAN.Audio.AudioVolume.Sfx;
            touch.fadeInTime = 0;

            ProgressBar bar = Add<BRIREVAN.Campaigns.Poker.CampaignProgressBar>(canvas, "CampaignProgress").gameObject.AddComponent<ProgressBar>();
            bar.Id = ProgressBarId.CampaignProgress;
            bar.segmentPrefab = Prefab<ProgressBarSegment>("Segment", segment => segment.image = segment.gameObject.AddComponent<Image>()).gameObject;
            Add<TextMeshProUGUI>(canvas, "Console").gameObject.AddComponent<HudConsole>();

            AddMessageText(canvas, "Prompt").gameObject.AddComponent<HudPrompt>();
        }

        /// <summary>
        /// The Jugo puzzle: the board scene and its buttons; the board ("Jugo/Token") with its
        /// score and tips; the camera; the tracks that sound the touched tokens; the HUD with the
        /// scores of the player (against the level's target) and of Jugo, the prompt line, Jugo's
        /// quip and the level badge.
        /// </summary>
        private static void BoardJugo()
        {
            BoardScene scene = AddBoardScene();
            var board = Add<BRIREVAN.Boards.Jugo.Board>(scene, "Board");
            board.tokenPrefab = Resources.Load<GameObject>("Jugo/Token");
            // The visited tiles fade while the HUD's level badge lights its stars.
            board.animations = new BoardAnimations
            {
                swapDuration = 0.25f, clearDuration = 0.25f, moveDuration = 0.25f, highlightClearDuration = 10f
            };
            board.clawAnimations = new BRIREVAN.Boards.Jugo.BoardAnimations { clawGrabDuration = 0.5f, clawSacrificeDuration = 0.5f };
            board.gameObject.AddComponent<BRIREVAN.Boards.Jugo.BoardScore>();
            board.gameObject.AddComponent<BRIREVAN.Boards.Jugo.BoardHint>();
            AddCamera(scene);
            Add<Canvas>(scene, "Canvas").tag = "MainCanvas";
            foreach (Type type in new[] { typeof(BRIREVAN.Audio.Jugo.TokenTouchTrack), typeof(BRIREVAN.Audio.Jugo.Tone1Track), typeof(BRIREVAN.Audio.Jugo.Tone2Track) })
            {
                AudioSource source = Add<AudioSource>(scene, type.Name);
                source.clip = AudioClip.Create(type.Name, 0.5f);
                var track = (BRIREVAN.Audio.TrackHandler)source.gameObject.AddComponent(type);
                track.MasterVolume = BRIREVAN.Audio.AudioVolume.Sfx;
                track.fadeInTime = 0;
            }

            HudActions hud = Add<HudActions>(scene, "Hud");
            hud.levelBadge = Add<LevelBadge>(hud, "LevelBadge");
            hud.levelBadge.star1 = AddStar(hud.levelBadge, "Star1");
            hud.levelBadge.star2 = AddStar(hud.levelBadge, "Star2");
            hud.levelBadge.star3 = AddStar(hud.levelBadge, "Star3");
            foreach (string player in new[] { "P1", "P2" })
            {
                ScoreText score = Add<TextMeshProUGUI>(hud, "Score" + player).gameObject.AddComponent<ScoreText>();
                BRIREVAN.Players.PlayerScore display = score.gameObject.AddComponent<BRIREVAN.Players.PlayerScore>();
                display.score = score;
                display.playerId = player;
                display.badge = Add<Image>(score, "Badge");
            }
            BRIREVAN.Players.PlayerTargetScore target = hud.transform.Find("ScoreP1").gameObject.AddComponent<BRIREVAN.Players.PlayerTargetScore>();
            target.score = target.GetComponent<ScoreText>();
            target.badge = Add<TextMeshProUGUI>(hud, "TargetBadge");
            target.badge.text = "Target";
            AddMessageText(hud, "Prompt").gameObject.AddComponent<BRIREVAN.Huds.Jugo.HudPrompt>();
            Add<TextMeshProUGUI>(hud, "Quip").gameObject.AddComponent<BRIREVAN.Campaigns.Jugo.CampaignTipText>();
        }

        /// <summary>
        /// A Puz scene: the scene (back opens the main menu), its game controller, the level the
        /// Loadable builds from "Puz/&lt;level&gt;", the walker (a box body that dies on a hard
        /// impact, walks while it touches something and turns gravity) standing on the floor at
        /// the origin, and the camera.
        /// </summary>
        private static void Puz(string level)
        {
            PuzScene scene = Add<PuzScene>(null, "Scene");
            scene.id = ScreenId.Game;
            Add<BRIREVAN.Controllers.Game.Platformer>(scene, "Platformer");
            var loadable = Add<BRIREVAN.Loadable.Loadable>(scene, "Level");
            loadable.serializedProduct = "Puz";
            loadable.assetName = level;
            Rigidbody player = Add<Rigidbody>(scene, "Player");
            player.transform.localPosition = new Vector3(0f, 0.5f, 0f);
            player.gameObject.AddComponent<BoxCollider>();
            // A walk into a wall is survived, a fall of over three tiles is not.
            player.gameObject.AddComponent<BRIREVAN.Entities.Entity>().terminalVelocity = 8f;
            player.gameObject.AddComponent<BRIREVAN.Controllers.PlayerController>();
            player.gameObject.AddComponent<GravityController2D>();
            AddCamera(scene);
        }

        /// <summary>
        /// The Zen game: the board scene and its buttons; the board of stones ("Zen/Token", with
        /// "Zen/Marker" on highlighted tiles) with its score, overlay line, hints and level-up
        /// slide, the autoplayer and the camera; the HUD with the magic-square pebbles, superstones,
        /// prompt line, hint line, share button, level badge, the current poem and a button per
        /// poem slot, which open the Poem screen; the debug toggle and its stats line.
        /// </summary>
        private static void BoardZen()
        {
            BoardScene scene = AddBoardScene();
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
            // A designer's test aid, given the board to play: call BoardAutoplayer.Play.
            Add<BoardAutoplayer>(scene, "Autoplayer").Board = board;

            AddCamera(scene);

            // The canvas the earned achievements' badges are shown on.
            Canvas canvas = Add<Canvas>(scene, "Canvas");
            canvas.tag = "MainCanvas";

            // The debug toggle (5 x Action4) and the stats line it shows, hidden at first.
            DebugToggleController debug = Add<DebugToggleController>(scene, "DebugToggle");
            debug.stats = Add<DebugStats>(scene, "DebugStats");
            debug.stats.labelStats = debug.stats.gameObject.AddComponent<Text>();
            debug.stats.gameObject.SetActive(false);

            BRIREVAN.Huds.Zen.Hud hud = Add<BRIREVAN.Huds.Zen.Hud>(scene, "Hud");
            hud.animations = new BRIREVAN.Huds.Zen.Hud.Animations { moveDuration = 0.5f };
            hud.pebbles = new System.Collections.Generic.List<Image>();
            hud.superstones = new System.Collections.Generic.List<Image>();
            for (int i = 1; i <= 4; i++)
            {
                hud.pebbles.Add(Add<Image>(hud, "Pebble" + i));
                hud.superstones.Add(Add<Image>(hud, "Superstone" + i));
            }
            AddMessageText(hud, "Prompt").gameObject.AddComponent<BRIREVAN.Huds.Zen.HudPrompt>();
            AddMessageText(hud, "HintLine").gameObject.AddComponent<HintController>();
            ShareButton share = Add<Button>(hud, "ButtonShare").gameObject.AddComponent<ShareButton>();
            share.buttonIcon = Add<Image>(share, "Icon");
            share.screenCaptureRegion = canvas.gameObject;
            share.GetComponent<Button>().onClick.AddListener(share.OnShare);
            HudActions actions = hud.gameObject.AddComponent<HudActions>();
            actions.levelBadge = Add<LevelBadge>(hud, "LevelBadge");
            actions.levelBadge.star1 = AddStar(actions.levelBadge, "Star1");
            actions.levelBadge.star2 = AddStar(actions.levelBadge, "Star2");
            actions.levelBadge.star3 = AddStar(actions.levelBadge, "Star3");

            BRIREVAN.UI.Zen.CampaignPoetryDisplayHandler poem = Add<BRIREVAN.UI.Zen.CampaignPoetryDisplayHandler>(hud, "Poem");
            poem.messageText = AddMessageText(poem, "PoemText");
            poem.gameObject.AddComponent<Button>().onClick.AddListener(poem.OnClick);
            for (int i = 1; i <= 5; i++)
            {
                BRIREVAN.UI.Zen.CampaignPoetryButton slot = Add<Button>(hud, "PoemSlot" + i).gameObject.AddComponent<BRIREVAN.UI.Zen.CampaignPoetryButton>();
                slot.index = i;
                slot.image = slot.gameObject.AddComponent<Image>();
                slot.text = Add<Text>(slot, "PoemSlotText" + i);
                slot.GetComponent<Button>().onClick.AddListener(slot.OnClick);
            }
        }

        private static Button AddButton(Component parent, string name, UnityEngine.Events.UnityAction onClick, out SelectableController selectable)
        {
            Button button = Add<Button>(parent, name);
            button.onClick.AddListener(onClick);
            selectable = button.gameObject.AddComponent<SelectableController>();
            return button;
        }

        /// <summary>
        /// A button "Button&lt;name&gt;" with its SelectableController and its label "Text&lt;name&gt;".
        /// </summary>
        private static Button AddButton(Component parent, string name, UnityEngine.Events.UnityAction onClick)
        {
            SelectableController selectable;
            Button button = AddButton(parent, "Button" + name, onClick, out selectable);
            AddLabel(button, "Text" + name);
            return button;
        }

        /// <summary>
        /// A text localized by its name.
        /// </summary>
        private static Text AddLabel(Component parent, string name)
        {
            Text text = Add<Text>(parent, name);
            text.gameObject.AddComponent<LocalizedTextUGUI>().text = text;
            return text;
        }

        /// <summary>
        /// A toggle with its label, localized by the toggle's name (or the label id given), on its
        /// own object (where SettingsScreen looks for it).
        /// </summary>
        private static Toggle AddToggle(Component parent, string name, UnityEngine.Events.UnityAction<bool> onValueChanged, string label = null)
        {
            Toggle toggle = Add<Toggle>(parent, name);
            toggle.onValueChanged.AddListener(onValueChanged);
            LocalizedTextTMProUGUI text = toggle.gameObject.AddComponent<LocalizedTextTMProUGUI>();
            text.text = toggle.gameObject.AddComponent<TextMeshProUGUI>();
            text.id = label;
            return toggle;
        }

        /// <summary>
        /// A slider whose change calls onValueChanged with the slider itself.
        /// </summary>
        private static Slider AddSlider(Component parent, string name, float min, float max, Action<Slider> onValueChanged)
        {
            Slider slider = Add<Slider>(parent, name);
            slider.minValue = min;
            slider.maxValue = max;
            slider.onValueChanged.AddListener(value => onValueChanged(slider));
            return slider;
        }

        /// <summary>
        /// A dropdown whose change calls onValueChanged with the dropdown itself.
        /// </summary>
        private static TMP_Dropdown AddDropdown(Component parent, string name, Action<TMP_Dropdown> onValueChanged)
        {
            TMP_Dropdown dropdown = Add<TMP_Dropdown>(parent, name);
            dropdown.onValueChanged.AddListener(index => onValueChanged(dropdown));
            return dropdown;
        }

        /// <summary>
        /// A prefab the scene refers to, built by build from its root component.
        /// </summary>
        private static T Prefab<T>(string name, Action<T> build) where T : Component
        {
            return Host.Prefab(() =>
            {
                T component = Add<T>(null, name);
                build(component);
                return component;
            });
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
