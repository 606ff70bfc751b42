/*
 * Runs an attract-mode loop that replays recorded leaderboard scores after the start screen sits
 * idle. Opening the start screen starts a coroutine that adds up idle time. Once idleWaitTime is
 * passed, Play moves to Loading and requests local scores. DoPlay then draws random scores that
 * have recordings and raises a playback request for each one. State (Disabled, Waiting, Loading,
 * Playing) is what every coroutine loop polls, so any state change elsewhere ends those loops.
 * Handled command player state events move the loop forward, and a key press either resets the
 * idle count or, while Playing, stops the replay and returns to the Start scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BRIREVAN.Animations;
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using BRIREVAN.Extensions;
using BRIREVAN.Leaderboards;
using BRIREVAN.Scenes;

namespace BRIREVAN.Commands
{
    /// <summary>
    /// Fetches and plays leaderboard replays after like 3 minutes of idle. Allows player to quit from a replay
    /// by pressing any control. Returns back to start screen replay mode.
    /// 
    /// Listens to the CommandPlayer.State and manages the enabling and disabling of gameObjects (GUI) required
    /// based on the StartScreen discussion note. This class is the middle-manager between the CommandPlayer and it's input
    /// manager.
    /// </summary>
    public class CommandPlayerDemo : EventHandler, IAnimation, IResetable, IStoppable
    {
        #region Public members

        #region Properties

        public List<ILeaderboardScore> Scores { get; set; }
        /// <summary>
        /// Goes through the virtual GetState and SetState, so subclasses can intercept every
        /// transition the coroutines and handlers make.
        /// </summary>
        public CommandPlayerDemoState State { get { return GetState(); } set { SetState(value); } }
        /// <summary>
        /// Last state copied from a handled CommandPlayerStateEvent; it is only read back in
        /// ToString.
        /// </summary>
        public CommandPlayerState CommandPlayerState { get; set; }
        public bool IsRunning { get { return GetIsRunning(); } }

        #endregion

        #endregion

        #region Internal members

        protected CommandPlayerDemoState state;

        /// <summary>
        /// Seconds compared with idleTimer, which adds Time.deltaTime and is therefore scaled by
        /// Time.timeScale; 180 is three minutes at normal speed.
        /// </summary>
        public int idleWaitTime = 180;

        #endregion

        #region Private members

        private float idleTimer;

        #endregion

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected virtual void OnDestroy()
        {
        }

        public override void SubscribeEvents()
        {
            Events.AddListener<CommandPlayerStateEvent>(OnCommandPlayerState);
            Events.AddListener<InputAnyKeyDownEvent>(OnInputAnyKeyDown);
            Events.AddListener<LoadLeaderboardScoresEvent>(OnLoadLeaderboardScores);
            Events.AddListener<ScreenOpenEvent>(OnScreenOpen);
            Events.AddListener<SceneOpenEvent>(OnSceneOpen);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<CommandPlayerStateEvent>(OnCommandPlayerState);
            Events.RemoveListener<InputAnyKeyDownEvent>(OnInputAnyKeyDown);
            Events.RemoveListener<LoadLeaderboardScoresEvent>(OnLoadLeaderboardScores);
            Events.RemoveListener<ScreenOpenEvent>(OnScreenOpen);
            Events.RemoveListener<SceneOpenEvent>(OnSceneOpen);
        }

        /// <summary>
        /// Replaces Scores with an empty list and raises one local-scores request per leaderboard
        /// handler; the answers are collected by OnLoadLeaderboardScores.
        /// </summary>
        void Initialize()
        {
            Scores = new List<ILeaderboardScore>();
            foreach (var leaderboardHandler in Achievements.AchievementManager.Instance.leaderboardHandlers.Values)
            {
                Events.Raise(new LoadLeaderboardScoresEvent(leaderboardHandler.description.id, LeaderboardKind.Local) { Handled = false });
            }
        }

        protected virtual void OnScreenOpen(ScreenOpenEvent e)
        {
            // Each time the start screen opens, the idle countdown restarts from zero. Any other
            // screen turns the demo off, but for the playback controls of its own replay.
            if (e.Screen.id == ScreenId.Start)
            {
                Reset();
                StartCoroutine(WaitForIdleTimeout());
            }
            else if (e.Screen.id != ScreenId.Playback)
            {
                State = CommandPlayerDemoState.Disabled;
            }
        }

        void OnSceneOpen(SceneOpenEvent e)
        {
            switch (e.Scene.ScreenId)
            {
                case ScreenId.Start:
                    break;

                // Loading the game scene ends an idle wait, but a replay that is already Loading
                // or Playing keeps going, since the replay itself runs in the game scene (which
                // opens as Playback while it replays).
                case ScreenId.Game:
                case ScreenId.Playback:
                    if (State == CommandPlayerDemoState.Waiting)
                    {
                        State = CommandPlayerDemoState.Disabled;
                    }
                    break;

                default:
                    State = CommandPlayerDemoState.Disabled;
                    break;
            }
        }

        void OnLoadLeaderboardScores(LoadLeaderboardScoresEvent e)
        {
            // Answers are kept only while Loading; scores that arrive after Loading has ended are
            // dropped.
            if (e.Handled == true && State == CommandPlayerDemoState.Loading)
            {
                if (Scores != null)
                {
                    Scores.AddRange(e.Leaderboard.scores);
                }
                else
                {
                    Log.Error(string.Format("CommandPlayerDemo.OnLoadLeaderboardScores({0}) Scores null, State {1}", e, State));
                }
            }
        }

        void OnInputAnyKeyDown(InputAnyKeyDownEvent e)
        {
            // IsRunning is true only while Playing, so a key press ends a running replay, and any
            // other key press just restarts the idle count.
            if (IsRunning == true)
            {
                Stop();
            }
            else
            {
                Reset();
            }
        }

        protected virtual void OnCommandPlayerState(CommandPlayerStateEvent e)
        {
            if (e.Handled == true)
            {
                // copy
                this.CommandPlayerState = e.State;

                // Only a replay started by this demo is advanced. Finished returns to Loading,
                // which ends DoPlay's inner wait so the next score is chosen. Ready raises a play
                // request, so a loaded replay starts without a button press.
                if (State == CommandPlayerDemoState.Playing)
                {
                    if (this.CommandPlayerState == CommandPlayerState.Finished)
                    {
                        State = CommandPlayerDemoState.Loading;
                    }
                    else if (this.CommandPlayerState == CommandPlayerState.Ready)
                    {
                        Events.Raise(new CommandPlayerPlayEvent() { Handled = false });
                    }
                }
            }
        }

        public void Reset()
        {
            // Only the timer is cleared; State is not touched, so a waiting coroutine simply
            // starts counting again from zero.
            idleTimer = 0f;
        }
        
        /// <summary>
        /// Yields before adding time, so the first frame contributes nothing. When the total passes
        /// idleWaitTime (for example after about 10800 frames at 60 fps for 180 s), Play sets
        /// Loading and the loop ends.
        /// </summary>
        IEnumerator WaitForIdleTimeout()
        {
            State = CommandPlayerDemoState.Waiting;

            while (State == CommandPlayerDemoState.Waiting)
            {
                yield return null;

                idleTimer += Time.deltaTime;
                if (idleTimer > idleWaitTime)
                {
                    Play();
                }
            }
        }

        public void Play()
        {
            // Set to Loading before requesting scores, because OnLoadLeaderboardScores accepts
            // answers only in that state.
            State = CommandPlayerDemoState.Loading;

            if (Scores == null || Scores.Count < 1)
            {
                // grab some scores to play back...               
                Initialize();
            }

            StartCoroutine(DoPlay());
        }

        /// <summary>
        /// Polls once per frame while Loading. Shuffling and taking the first entry gives a random
        /// pick, and removing it means each score is drawn at most once per fill. A score without a
        /// recording is discarded and the next frame tries again. An empty list triggers a new
        /// Initialize.
        /// </summary>
        public IEnumerator DoPlay()
        {
            while (State == CommandPlayerDemoState.Loading)
            {
                yield return null;

                // choose a random score
                if (Scores.Count > 0)
                {
                    Scores.Shuffle();
                    ILeaderboardScore score = Scores[0];
                    Scores.RemoveAt(0); // not finding this again

                    if (score.HasRecording)
                    {                       
                        State = CommandPlayerDemoState.Playing;
                        EventManager.Instance.Raise(new LeaderboardPlaybackScoreRecordingEvent() { Handled = false, LeaderboardKind = LeaderboardKind.Local, LeaderboardScore = score });
                        // Keeps this coroutine parked until OnCommandPlayerState or Stop moves
                        // State away from Playing.
                        while (State == CommandPlayerDemoState.Playing)
                        {
                            yield return null;
                        }
                    }
                }
                else
                {
                    // initialize again
                    Initialize();
                }
            }
        }

        public virtual  void Stop(bool force = true)
        {
            // Disabled ends every loop that polls State; force also kills the coroutines at once
            // instead of letting them exit on their next frame.
            State = CommandPlayerDemoState.Disabled;

            if (force == true)
            {
                StopAllCoroutines();
            }

            // release any resources the command player is loaded with
            Quit();
        }

        public void Quit()
        {
            // The forced stop comes before unload, and the Start scene load comes last, the same
            // order the quit button uses.
            Events.Raise(new CommandPlayerStopEvent() { Handled = false, Force = true });
            Events.Raise(new CommandPlayerUnloadEvent() { Handled = false });

            Events.Raise(new LoadSceneCommandEvent()
            {
                Handled = false,
                SceneName = "Start",
                Mode = LoadSceneMode.Single
            });
        }

        #region Private methods

        protected virtual bool GetIsRunning()
        {
            return (State == CommandPlayerDemoState.Playing);
        }

        protected virtual CommandPlayerDemoState GetState()
        {
            return state;
        }

        protected virtual void SetState(CommandPlayerDemoState value)
        {
            // Assigning the current value does nothing, and no event is raised either way.
            if (state != value)
            {
                state = value;
            }
        }

        #endregion

        /// <summary>
        /// Overload a ToString for use with any GUI/text components.
        /// </summary>
        /// <returns><see cref="System.String"/></returns>
        public override string ToString()
        {
            return string.Format("{0}, State {1}, CommandPlayerState {2}, idleTimer {3}", base.ToString(), State, CommandPlayerState, idleTimer);
        }
    }
}
