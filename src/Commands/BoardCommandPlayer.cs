/*
 * Plays back a board recording made by BoardCommandRecorder. Loading steps over the version line,
 * takes the snapshot line as game data and raises a checkpoint load with it. Unless told to skip,
 * it also raises a play command for the level, and sets IndexOffset to the first move line. When
 * the board controller initializes, state moves from Loaded to Ready, and playback starts itself
 * if the first move carries the AutoPlay flag. Each played command waits for the board to reach a
 * trigger state before and after it runs, and move commands with no duration get the default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRIREVAN.Boards;

namespace BRIREVAN.Commands
{
    public class BoardCommandPlayer : CommandPlayer
    {
        /// <summary>
        /// This default duration, 3 by construction, is given to move commands recorded with a zero
        /// duration.
        /// </summary>
        public float Duration;
        public Boards.Board Board { get; set; } = null;        
        /// <summary>
        /// The board states that count as settled. Playback waits for one of them before and after
        /// each command.
        /// </summary>
        private List<Boards.BoardState> boardTriggers;

        public BoardCommandPlayer() : base()
        {
            this.Duration = 3f;
            this.boardTriggers = new List<Boards.BoardState>()
            {
                Boards.BoardState.Ready,
                Boards.BoardState.LevelUp,
                Boards.BoardState.LevelUpDone,
                Boards.BoardState.LevelingUp,
                Boards.BoardState.GameOver,
            };
        }
        
        public override void SubscribeEvents()
        {
            base.SubscribeEvents();
            this.Events.AddListener<Events.GameControllerInitializedEvent>(OnGameControllerInitialized);
            this.Events.AddListener<Events.GameControllerDestroyEvent>(OnGameControllerDestroy);
        }

        public override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            this.Events.RemoveListener<Events.GameControllerInitializedEvent>(OnGameControllerInitialized);
            this.Events.RemoveListener<Events.GameControllerDestroyEvent>(OnGameControllerDestroy);
        }

        public void OnGameControllerDestroy(Events.GameControllerDestroyEvent e)
        {
            // Clearing Board makes PlaySingle skip its waits and break out of its polling loop.
            this.Board = null;
        }

        protected override void OnCommandPlayerLoaded()
        {
        }

        private void OnGameControllerInitialized(Events.GameControllerInitializedEvent e)
        {
            this.Board = (Boards.Board)e.Controller;
            if (this.State == CommandPlayerState.Loaded)
            {
                this.State = CommandPlayerState.Ready;
            }

            if (this.State == CommandPlayerState.Ready)
            {
                // Index equal to IndexOffset means no move has played since load, so auto-start
                // happens only before the first move.
                if (this.Index == this.IndexOffset && this.Commands.Count > this.Index)
                {
                    try
                    {
                        var playString = this.Commands[this.Index];
                        var playEvent = DeserializeCommandEvent(playString);
                        // Playback starts on its own only when the first recorded command is
                        // flagged AutoPlay; otherwise it waits for an explicit step.
                        if (playEvent != null && playEvent.Flags.HasFlag(CommandPlayerFlags.AutoPlay))
                        {
                            this.Step();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"BoardCommandPlayer.OnGameControllerInitialized(e: {e}) failed to deserialize BoardMoveCommandEvent: {ex}");
                    }
                }
            }
        }
        public override IEnumerator PlaySingle(Commands.CommandEvent e)
        {
            if (this.Board != null)
            {
                yield return this.StartCoroutine(this.Board.WaitFor(boardTriggers));
            }
            
            System.Type eventType = e.GetType();
            if(eventType == typeof(Boards.BoardMoveCommandEvent))
            {
                var boardMoveCommandEvent = (Boards.BoardMoveCommandEvent)e;
                var preferredDuration = this.Duration;
                // A move with a From coordinate and zero duration always gets the default. Any
                // other zero-duration command gets it only while Playing. Example: From null,
                // Duration 0, state Ready keeps 0.
                if (boardMoveCommandEvent.From != null && boardMoveCommandEvent.Duration == 0f)
                {
                    boardMoveCommandEvent.Duration = preferredDuration;
                }
                else if(boardMoveCommandEvent.Duration == 0f && this.State == CommandPlayerState.Playing)
                {
                    boardMoveCommandEvent.Duration = preferredDuration;
                }

                // Yielding the base enumerator runs it as a nested coroutine step before the
                // post-play wait.
                yield return base.PlaySingle(boardMoveCommandEvent);
            }
            else
            {
                yield return base.PlaySingle(e);
            }

            if (this.Board != null)
            {
                // The loop polls once per frame until the board settles in a trigger state, and
                // stops early if the controller is destroyed.
                while (!this.boardTriggers.Contains(this.Board.State))
                {
                    yield return null;

                    if (this.Board == null)
                    {
                        break;
                    }
                }
            }
        }

        protected override void OnCommandPlayerLoad(CommandPlayerLoadEvent e)
        {
            base.OnCommandPlayerLoad(e);
            if(e.Handled == true)
            {
                // The first increment reaches the snapshot line the recorder writes second. The
                // second moves past it, so IndexOffset marks the first recorded move.
                this.Index++;
                var setupString = this.Commands[this.Index];
                this.Index++;
                this.IndexOffset = this.Index;

                // Now initialize the board within the game controller
                if (Game.ParseSnapshot(setupString, out string data) == true)
                {
                    this.Events.Raise(new Checkpoint.CheckpointLoadGameEvent() { Handled = false, Data = data });

                    // When controller initialization is skipped, no play command is raised, so the
                    // Ready transition and auto-start wait for a later controller initialized
                    // event.
                    if(e.SkipControllerInitialization == false)
                    {
                        this.Events.Raise(new Commands.GamePlayCommandEvent()
                        {
                            Handled = false,
                            ContentId = Game.Campaign.Level.Id,
                        });
                    }
                }
                else
                {
                    Log.Error($"BoardCommandPlayer.OnCommandPlayerLoad(e: {e}) failed to parse header game data");
                }
            }
        }

        protected override System.Type GetDefaultEventType()
        {
            // Recorded lines are deserialized as board move commands by default.
            return typeof(Boards.BoardMoveCommandEvent);
        }
    }
}
