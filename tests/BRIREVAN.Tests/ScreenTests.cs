/*
 * Exercises Zen's menu screens end to end. The constructor starts the program, and each test plays
 * from the Start screen, opens the main menu with the Menu key and reaches a screen through its
 * named button. Widgets are looked up by GameObject name among the active components and used
 * directly, then frames run so the screen can react. Tests that save read the written JSON back
 * and restart on the same folder to see the widgets show the stored values again. Dispose resets
 * the static language code first, so a French choice does not carry into later tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BRIREVAN.Campaigns.Zen;
using BRIREVAN.Events;
using BRIREVAN.Events.Ads;
using BRIREVAN.Events.UI;
using BRIREVAN.Localization;
using BRIREVAN.UI;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BRIREVAN.Tests
{
    /// <summary>
    /// Zen's menu screens as the scene table builds them: each is reached from the game through the
    /// main menu's buttons, used through its widgets and buttons as a player would, and, where it
    /// saves, read again after a restart on the same settings folder.
    /// </summary>
    [Collection("Engine")]
    public class ScreenTests : ProgramTests
    {
        public ScreenTests()
        {
            Start();
        }

        public override void Dispose()
        {
            LocalizationManager.LanguageCode = LanguageCode.EN;
            base.Dispose();
        }

        /// <summary>
        /// The result is null when no screen is open, so a test can both compare it against a
        /// ScreenId and detect that nothing is shown.
        /// </summary>
        private static ScreenId? Open => Example.Commands.OpenScreen?.id;

        /// <summary>Play from the Start screen, then the main menu and the screen its button opens.</summary>
        private static void OpenFromMainMenu(string screen)
        {
            // The caller passes only the suffix after "Button". For example, "Audio" clicks
            // ButtonAudio on the main menu opened from a running game.
            Run("call StartScreen.OnPlay", "wait 1", "press Menu");
            Click("Button" + screen);
        }

        private static void Click(string button)
        {
            // Invoking onClick calls the listeners directly, without pointer input or the button's
            // interactable state. Half a second of frames then lets the screen transition run.
            Widget<Button>(button).onClick.Invoke();
            Host.RunSeconds(0.5f);
        }

        private static T Widget<T>(string name) where T : Component
        {
            // First throws if no active component of type T has that name, so a missing widget
            // fails the test at the lookup.
            return UnityEngine.Object.FindObjectsOfType<T>().First(w => w.name == name);
        }

        private static string Shown(string dropdown)
        {
            TMP_Dropdown widget = Widget<TMP_Dropdown>(dropdown);
            // Returns the caption of the selected option. For example, a value of 2 gives the text
            // of the third entry.
            return widget.options[widget.value].text;
        }

        private JObject Saved(SettingsKey key)
        {
            // Reads the file Settings writes for the key straight from disk, so the assertions see
            // what was actually saved.
            return JObject.Parse(File.ReadAllText(Settings.FilenameFromKey(key, ".txt")));
        }

        private static List<T> Listen<T>() where T : Events.Event
        {
            var raised = new List<T>();
            // The listener goes on the current manager, so call this after Start. The returned
            // list fills as the events are raised.
            EventManager.Instance.AddListener<T>(e => raised.Add(e));
            return raised;
        }

        [Fact]
        public void TheMainMenusButtonsOpenEachScreenAndMenuGoesBackToTheGame()
        {
            Run("call StartScreen.OnPlay", "wait 1", "press Menu");
            Assert.Equal(ScreenId.MainMenu, Open);

            // Each suffix is also a ScreenId name, which is why Open.ToString() is compared with
            // the same string. Menu on each screen returns to the main menu.
            foreach (string screen in new[] { "NewGame", "LevelSelect", "Settings", "Video", "Audio", "Controls", "About", "More" })
            {
                Click("Button" + screen);
                Assert.Equal(screen, Open.ToString());
                Run("press Menu");
                Assert.Equal(ScreenId.MainMenu, Open);
            }
            // A further Menu on the main menu closes it and play resumes.
            Run("press Menu");

            Assert.False(ScreenManager.IsOpen);
            Assert.Equal(GameState.Ready, Game.State);
            // ButtonMenu on the game's own bar reopens the menu, and ButtonGame closes it again.
            Click("ButtonMenu");
            Click("ButtonGame");
            Assert.False(ScreenManager.IsOpen);
            Click("ButtonMenu");
            // ButtonStart leaves the game for the Start screen and tears the board down, so
            // Board.Instance becomes null.
            Click("ButtonStart");
            Assert.Equal(ScreenId.Start, Open);
            Assert.Null(Boards.Board.Instance);
        }

        [Fact]
        public void ResetScoreStartsLevelOneAfreshAndResetAllAlsoLocksThePoems()
        {
            Run("call StartScreen.OnPlay", "wait 1");
            // Set by hand so the reset has a nonzero score and a current poem to act on.
            Game.Campaign.Player.Score = 1200;
            CampaignPoetry.Instance.Current = CampaignPoetry.Instance.Poems[2];

            OpenFromMainMenu("NewGame");
            // ResetScore closes the menu and restarts level 1 at score 0. Poems[2] stays enabled
            // afterwards.
            Click("ButtonResetScore");
            Run("wait 1");

            Assert.False(ScreenManager.IsOpen);
            Assert.Equal(1, Game.Campaign.Level.Number);
            Assert.Equal(0, Game.Campaign.Player.Score);
            Assert.True(CampaignPoetry.Instance.Poems[2].enabled);

            Run("press Menu");
            Click("ButtonNewGame");
            // ResetAll goes further and leaves poem 1 as the only one enabled.
            Click("ButtonResetAll");

            Assert.Equal(new[] { 1 }, CampaignPoetry.Instance.EnabledPoems.Select(p => p.number));
        }

        [Fact]
        public async Task APoemUnlockedByALevelUpOpensOnThePoemScreenAndStepsThroughUnlockedPoems()
        {
            // This board and the swap below bring a level-up, which makes the current poem an
            // enabled one.
            ZenBoardTests.Resume(ZenBoardTests.Row, 3, "0:0", "1:0", "2:0");
            Run("call StartScreen.OnPlay", "wait 1");
            Run(ZenBoardTests.SwapAtRow);
            Run("wait 3");
            Poem unlocked = CampaignPoetry.Instance.Current;
            Assert.True(unlocked.enabled);

            Widget<Button>("Poem").onClick.Invoke();
            Run("wait 1");

            Assert.Equal(ScreenId.Poem, Open);
            Assert.Equal("#" + unlocked.number, Widget<MessageText>("Number").Message);
            Assert.Equal(unlocked.title, Widget<MessageText>("Title").Message);
            Assert.Equal(unlocked.commentary, Widget<MessageText>("Commentary").Message);

            // Poems 1 and 4 unlocked, the others locked: from poem 1, East and West step between them.
            foreach (Poem poem in CampaignPoetry.Instance.Poems)
            {
                // With only 1 and 4 enabled, Right from #1 skips the locked 2 and 3 to reach #4
                // and then wraps to #1. Left walks back the same way.
                poem.enabled = poem.number == 1 || poem.number == 4;
            }
            Run("press Menu");
            Widget<Button>("PoemSlot1").onClick.Invoke();
            Run("wait 1", "press Right");
            Assert.Equal("#4", Widget<MessageText>("Number").Message);
            Run("press Right");
            Assert.Equal("#1", Widget<MessageText>("Number").Message);
            Run("press Left");
            Assert.Equal("#4", Widget<MessageText>("Number").Message);
            Run("press Left");
            Assert.Equal("#1", Widget<MessageText>("Number").Message);

            // None unlocked: Next and Previous stay on the first poem, after one turn.
            CampaignPoetry.Instance.Poems.ForEach(poem => poem.enabled = false);
            var screen = UnityEngine.Object.FindObjectOfType<Screens.Zen.PoemScreen>();
            // With nothing enabled, both steps run on a worker thread within a five-second bound,
            // so a step that kept searching fails the test instead of hanging it. Assert.Same
            // checks that the steps, not the delay, finished first.
            Task steps = Task.Run(() => { screen.OnNext(); screen.OnPrevious(); });
            Assert.Same(steps, await Task.WhenAny(steps, Task.Delay(5000)));
            Assert.Equal("#1", Widget<MessageText>("Number").Message);
        }

        [Fact]
        public void ALockedPoemShowsOnlyItsNumberAndThatItIsNotDiscovered()
        {
            Run("call StartScreen.OnPlay", "wait 1");

            // Slot 3 is locked in a fresh game, yet clicking it still opens the poem screen.
            Widget<Button>("PoemSlot3").onClick.Invoke();
            Run("wait 1");

            Assert.Equal("#3", Widget<MessageText>("Number").Message);
            Assert.Equal("This poem has yet to be discovered", Widget<MessageText>("Commentary").Message);
            Assert.Equal("", Widget<MessageText>("Title").Message);
        }

        [Fact]
        public void LevelSelectListsTheCampaignsLevelAndPlaysIt()
        {
            OpenFromMainMenu("LevelSelect");

            var cell = UnityEngine.Object.FindObjectOfType<Levels.LevelSelectCellView>();
            // The campaign has a single level, shown as 1/1. TextNoData is absent because the list
            // holds that level.
            Assert.Equal("1/1", cell.levelCount.text);
            Assert.Equal("The Path of Stones", cell.textCaption.text);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Text>(), text => text.name == "TextNoData");

            // The cell's OnPlay starts its level and closes the menu.
            cell.OnPlay();
            Run("wait 1");

            Assert.False(ScreenManager.IsOpen);
            Assert.Equal(1, Game.Campaign.Level.Number);
            Assert.Equal(GameState.Ready, Game.State);
        }

        [Fact]
        public void SettingsAreSavedWhenChangedAndShownAgainAfterARestart()
        {
            OpenFromMainMenu("Settings");
            TMP_Dropdown language = Widget<TMP_Dropdown>("DropdownLanguage");
            // Only two languages are offered, in this order, so index 1 selects French.
            Assert.Equal(new[] { "English [EN]", "Français [FR]" }, language.options.Select(o => o.text));

            // These changes are saved as they happen, with no apply step: the files read next
            // already hold the new values.
            Widget<Toggle>("CheckboxShowScore").isOn = false;
            Widget<Toggle>("CheckboxRunInBackground").isOn = true;
            language.value = 1;

            Assert.False((bool)Saved(SettingsKey.Application)["showScore"]);
            Assert.Equal("FR", (string)Saved(SettingsKey.Language)["languageCode"]);
            // The language switch relabels the texts already on screen at once.
            Assert.Equal("Revoir les astuces", Widget<Text>("TextResetTips").text);
            Assert.True(Application.runInBackground);

            // After the restart, the widgets are filled from the saved files rather than from
            // defaults.
            Restart();
            OpenFromMainMenu("Settings");

            Assert.False(Widget<Toggle>("CheckboxShowScore").isOn);
            Assert.True(Widget<Toggle>("CheckboxRunInBackground").isOn);
            Assert.Equal(1, Widget<TMP_Dropdown>("DropdownLanguage").value);
        }

        [Fact]
        public void VideoAppliesAndSavesTheModeAndShowsItAgainAfterARestart()
        {
            OpenFromMainMenu("Video");
            // A fresh folder starts at 1280 x 720, and Apply stays disabled until a change is
            // pending.
            Assert.Equal("1280 x 720 @ 60Hz", Shown("DropdownResolution"));
            Assert.False(Widget<Button>("ButtonApply").interactable);

            // Index 2 on the resolution list is 1920 x 1080, as the screen width read after
            // applying shows.
            Widget<TMP_Dropdown>("DropdownResolution").value = 2;
            Widget<Toggle>("CheckboxFullscreen").isOn = true;
            Widget<TMP_Dropdown>("DropdownQuality").value = 0;
            Assert.True(Widget<Button>("ButtonApply").interactable);
            // Action3 triggers Apply: the mode, the fullscreen flag and the quality level are set
            // on the engine and written to the video file.
            Run("press Action3");

            Assert.Equal(1920, UnityEngine.Screen.width);
            Assert.True(UnityEngine.Screen.fullScreen);
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            JObject video = Saved(SettingsKey.Video);
            Assert.Equal(new[] { 1920, 1080 }, new[] { (int)video["width"], (int)video["height"] });
            Assert.True((bool)video["fullscreen"]);

            Restart();
            OpenFromMainMenu("Video");

            Assert.Equal("1920 x 1080 @ 60Hz", Shown("DropdownResolution"));
            Assert.True(Widget<Toggle>("CheckboxFullscreen").isOn);
            Assert.Equal(0, Widget<TMP_Dropdown>("DropdownQuality").value);
        }

        [Fact]
        public void AudioSlidersSetTheVolumesOnACurveAndAreSavedOnLeaving()
        {
            OpenFromMainMenu("Audio");

            // The sliders are linear, but the applied and saved volume is value^2.2. So 0.5 gives
            // about 0.218, and 0 stays 0.
            Widget<Slider>("SliderMusicVolume").value = 0.5f;
            Widget<Slider>("SliderSFXVolume").value = 0f;
            // Leaving the screen with Menu is what writes the audio file.
            Run("press Menu");

            Assert.Equal(Math.Pow(0.5, 2.2), Game.AudioManager.MusicVolume, 4);
            Assert.Equal(Math.Pow(0.5, 2.2), (double)Saved(SettingsKey.Audio)["musicVolume"], 4);
            Assert.Equal(0, (double)Saved(SettingsKey.Audio)["sfxVolume"]);

            Restart();
            OpenFromMainMenu("Audio");

            // After the restart, the source plays at the curved value while the slider maps it
            // back to 0.5. The untouched ambient slider stays at 1.
            Assert.Equal(Math.Pow(0.5, 2.2), Game.AudioManager.musicAudioSource.volume, 4);
            Assert.Equal(0.5f, Widget<Slider>("SliderMusicVolume").value, 4);
            Assert.Equal(0f, Widget<Slider>("SliderSFXVolume").value);
            Assert.Equal(1f, Widget<Slider>("SliderAmbientVolume").value);
        }

        [Fact]
        public void ControlsAreSavedAtOnceAndShownAgainAfterARestart()
        {
            OpenFromMainMenu("Controls");

            // Controls save on change: the files are read while the screen is still open.
            Widget<Toggle>("CheckboxInvertYAxis").isOn = true;
            Widget<Slider>("SliderMouseScroll").value = 40;

            Assert.True((bool)Saved(SettingsKey.Application)["invertYAxis"]);
            Assert.Equal(40, (double)Saved(SettingsKey.Application)["mouseScrollSensitivity"]);

            Restart();
            OpenFromMainMenu("Controls");

            Assert.True(Widget<Toggle>("CheckboxInvertYAxis").isOn);
            Assert.Equal(40, Widget<Slider>("SliderMouseScroll").value);
        }

        [Fact]
        public void AboutNamesTheTeamAndMoreOpensItsPages()
        {
            var urls = new List<string>();
            // Opening a page is logged with the nine-character prefix "OpenURL: ". The prefix is
            // cut off so urls collects each page in the order opened.
            Application.logMessageReceived += (message, stack, type) => { if (message.StartsWith("OpenURL: ")) urls.Add(message.Substring(9)); };

            OpenFromMainMenu("About");
            Assert.Equal("A game by The Studio Team.\n", Widget<Text>("TextMain").text);

            Run("press Menu");
            // Each of More's three buttons opens one page, checked in click order.
            Click("ButtonMore");
            Click("ButtonGames");
            Click("ButtonFAQ");
            Click("ButtonZen");

            Assert.Equal(new[] { "http://studio.example/games/", "http://studio.example/zen/faq/", "http://studio.example/zen/" }, urls);
        }

        [Fact]
        public void WatchingAnAdThatIsNeverReadyCountsDownOnStandbyThenGoesBack()
        {
            // Listening before the screen opens catches the first ad result.
            var finished = Listen<UnityAdShowFinishedEvent>();
            OpenFromMainMenu("RefillPlays");

            // Because the ad is never ready, a NotReady result is raised at once. The standby
            // screen opens with a five-second countdown and no Back button.
            Click("ButtonWatchAd");

            Assert.Equal(ScreenId.StandbyAd, Open);
            Assert.Equal(Ads.AdShowResult.NotReady, Assert.Single(finished).ShowResult);
            Assert.Equal("Please wait 5 seconds", Widget<Text>("TextNotice").text);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Button>(), button => button.name == "ButtonBack");

            // After the countdown a Finished result follows, the notice is removed and Back
            // appears, leading back to RefillPlays.
            Run("wait 5");

            Assert.Equal(Ads.AdShowResult.Finished, finished.Last().ShowResult);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Text>(), text => text.name == "TextNotice");
            Click("ButtonBack");
            Assert.Equal(ScreenId.RefillPlays, Open);
        }

        [Fact]
        public void CancellingTheModalWaitRaisesTheCancelAndGoesBack()
        {
            var cancels = Listen<ModalWaitCancelCommandEvent>();
            Run("call StartScreen.OnPlay", "wait 1", "press Menu");
            // ModalWait has no menu button, so it is opened by raising MenuOpenEvent directly.
            EventManager.Instance.Raise(new MenuOpenEvent { ScreenId = ScreenId.ModalWait });
            Run("wait 1");
            Assert.Equal(ScreenId.ModalWait, Open);

            // Cancel raises the cancel command unhandled and returns to the main menu.
            Click("ButtonCancel");

            Assert.False(Assert.Single(cancels).Handled);
            Assert.Equal(ScreenId.MainMenu, Open);
        }
    }
}
