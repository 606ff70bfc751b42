/*
 * Plays a Board automatically for testing. AnimateAutoplay loops: it waits for the board to be
 * Ready or GameOver, picks one of the board's moves and raises a move command for it, then pauses.
 * When a game ends or a turn or level limit is reached, it appends a CSV line to autoplay.csv.
 * Then it either resets the game and restarts from level index 1, or stops when SingleShot is set.
 * Event handlers add extra delay to the shared waitDuration field, which the pause loop uses up.
 * OnBoardGameOver also ends a single-shot run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BRIREVAN.Extensions;

namespace BRIREVAN.Boards
{
    /// <summary>
    /// Attach to a GameObject that references a Board to use for testing
    /// </summary>
    public class BoardAutoplayer : Events.EventHandler, Animations.IAnimation, IStoppable
    {
        /// <summary>
        /// Seconds added to every pause in fluid play, on top of a random 0.1 to 1.0 seconds.
        /// </summary>
        public float PauseDuration;
        public bool FluidPlay = true;
        public bool Randomize = true;
        /// <summary>
        /// Zero or negative disables the limit. Otherwise moves stop once Level.Turn reaches this
        /// value, because the check uses a strict less-than.
        /// </summary>
        public int MaxTurns = 40;
        /// <summary>
        /// Same rule as MaxTurns, applied to Level.Number: with 3, only levels numbered below 3 are
        /// played.
        /// </summary>
        public int MaxLevel = 3;
        public bool GenerateRandomSeeds = false;
        public bool SingleShot = false;
        private bool running = false;
        /// <summary>
        /// This is shared with the event handlers, which add 1, 5 or 10 seconds. The countdown loop
        /// usually overshoots below zero, and that leftover shortens the next pause.
        /// </summary>
        private float waitDuration = 0;

        /// <summary>
        /// Each read builds a fresh random seed.
        /// </summary>
        public Random.SeedMetadata RandomSeed => this.GetRandomSeed();
        public Boards.Board Board { get; set; }
        public bool IsRunning => this.GetIsRunning();

        public virtual void Play()
        {
            if (Board == null) throw new System.InvalidOperationException("Cannot play. Board is not initialized.");
            this.StartCoroutine(this.AnimateAutoplay());
        }

        public virtual void Play(Board board)
        {
            this.Board = board;
            this.Play();
        }

        /// <summary>
        /// The stop event is raised before running is cleared. With force false the coroutine is
        /// not killed. It finishes its current outer pass, which logs the outcome and, unless
        /// SingleShot is set, resets the game, and only then exits.
        /// </summary>
        public virtual void Stop(bool force = true)
        {
            this.Events.Raise(new Events.BoardAutoplayerStopEvent() { Board = this.Board });
            this.running = false;
            if (force == true)
            {
                this.StopAllCoroutines();
            }
        }

        public virtual IEnumerator AnimateAutoplay()
        {
            this.Events.Raise(new Events.BoardAutoplayerPlayEvent() { Board = this.Board });

            // The file is only ever appended to here, so results from separate runs pile up in one
            // CSV.
            string autoplayFilename = System.IO.Path.Combine(Settings.DataPath, "autoplay.csv");
            var boardTriggers = new List<BoardState>() { BoardState.Ready, BoardState.GameOver };
            var selected = new Coordinate();
            var swap = new Coordinate();
            // These start from the current level, so an outcome line can be written even if no
            // move is ever made.
            int turn = this.Game.Campaign.Level.Turn;
            int level = this.Game.Campaign.Level.Number;
            string seed = this.Game.Campaign.Level.Seed;
            // This is cleared whenever a move is made and set once a line is written. An outer
            // pass that makes no move therefore writes no second line for the same game.
            var loggedOutcome = false;

            this.running = true;
            while (this.running)
            {
                // All four conditions are checked before every move, so a Stop, a limit or game
                // over ends the move loop at the next iteration.
                while (this.running && (this.MaxTurns <= 0 || this.Game.Campaign.Level.Turn < this.MaxTurns)
                    && (this.MaxLevel <= 0 || this.Game.Campaign.Level.Number < this.MaxLevel)
                    && this.Board.State != BoardState.GameOver)
                {
                    // This blocks until the board reports Ready or GameOver, so a move is never
                    // issued while earlier moves are still resolving.
                    yield return this.StartCoroutine(this.Board.WaitFor(boardTriggers));

                    var moves = this.Board.Moves;
                    // With no moves, the iteration does nothing and the loop returns to waiting on
                    // the board.
                    if (moves.Count > 0)
                    {
                        loggedOutcome = false;
                        turn = this.Game.Campaign.Level.Turn;
                        level = this.Game.Campaign.Level.Number;
                        seed = this.Game.Campaign.Level.Seed;

                        var index = 0;
                        if (this.Randomize)
                        {
                            // After shuffling, index 0 is a random move.
                            moves.Shuffle();
                        }
                        else
                        {
                            // Find the first index that we have highlights matches for
                            var maxMatches = 0;
                            // Each move is scored by swapping its two tiles in a copy of the
                            // tokens and counting the matched tiles that are not already
                            // highlighted. The first move with the highest score wins, and index
                            // stays 0 if every score is 0. Example: 5 matched tiles with 2 already
                            // highlighted scores 3.
                            for (var i = 0; i < moves.Count; ++i)
                            {
                                var testMoveSet = moves[i];
                                selected = testMoveSet.First();
                                swap = testMoveSet.Last();
                                var selectedKey = selected.Key;
                                var swapKey = swap.Key;

                                // The tokens are copied into serializers so the trial swap never
                                // changes the live board.
                                var tokens = new Dictionary<string, Tokens.TokenSerializer>();
                                foreach (var key in this.Board.Tokens.Keys)
                                {
                                    tokens[key] = new Tokens.TokenSerializer(this.Board.Tokens[key]);
                                }

                                tokens[selectedKey] = new Tokens.TokenSerializer(this.Board.Tokens[swapKey]);
                                tokens[swapKey] = new Tokens.TokenSerializer(this.Board.Tokens[selectedKey]);

                                var matchGroups = this.Board.Matches(tokens);
                                // The match groups are flattened into one list of tiles, so the
                                // score counts tiles rather than groups.
                                var matches = matchGroups.SelectMany(m => m).ToList();
                                var matchCount = matches.Count();
                                var intersection = matches.Intersect(this.Board.HighlightedTiles).ToList();
                                var match = matchCount - intersection.Count();
                                if (match > maxMatches)
                                {
                                    maxMatches = match;
                                    index = i;
                                }
                            }
                        }

                        // The first and last coordinates of a move set are its source and
                        // destination.
                        var validMoveSet = moves[index];
                        selected = validMoveSet.First();
                        swap = validMoveSet.Last();
                        // The event is raised unhandled. BoardCommandRecorder only writes move
                        // events that some handler has marked Handled.
                        this.Events.Raise(new BoardMoveCommandEvent() { Handled = false, From = selected, To = swap });

                        if (this.FluidPlay)
                        {
                            this.waitDuration += this.PauseDuration;
                            this.waitDuration += UnityEngine.Random.Range(0.1f, 1.0f);
                            // The countdown subtracts the frame time and yields once per frame, so
                            // the pause follows real frame timing.
                            while (this.waitDuration > 0)
                            {
                                this.waitDuration -= UnityEngine.Time.deltaTime;
                                yield return null;
                            }
                        }
                    }
                }

                if (!loggedOutcome)
                {
                    // Columns: level, turn, score, seed, game state. Level, turn and seed are the
                    // values captured at the last move made; the score is read now.
                    var entry = $"{level},{turn},{this.Game.Campaign.Player.Score},{seed},{this.Game.State.ToString()}\n";
                    File.AppendAllText(autoplayFilename, entry);
                    loggedOutcome = true;
                }

                if (!this.SingleShot)
                {
                    // Without SingleShot, the game resets, optionally takes a new random seed,
                    // returns to level index 1 and waits for the board before the next pass.
                    this.Game.Reset();
                    if (GenerateRandomSeeds == true)
                    {
                        this.Game.Campaign.Level.Seed = this.RandomSeed.Seed;
                    }
                    yield return this.StartCoroutine(this.Board.GotoLevelIndex(1));
                    yield return this.StartCoroutine(this.Board.WaitFor(boardTriggers));
                }
                else
                {
                    // In single-shot mode, Stop(false) clears running, so the outer loop ends
                    // after this pass.
                    yield return this.StartCoroutine(this.Board.WaitFor(boardTriggers));
                    this.Stop(false);
                }
            };
        }

        public virtual void PrintLevelUpTestSummary()
        {
            var player = Game.Campaign.Player;
            // This uses the first Zen Hud that FindObjectOfType finds in the scene.
            var hud = (Huds.Zen.Hud)UnityEngine.Object.FindObjectOfType(typeof(Huds.Zen.Hud));

            for (int i = 0; i < hud.ActivePebbleCount; i++)
            {

            }

            for (int i = 0; i < hud.ActiveSuperstoneCount; i++)
            {

            }
        }

        public override void SubscribeEvents()
        {
            base.Events.AddListener<Events.GameStateEvent>(this.OnGameState);
            base.Events.AddListener<Events.BoardLevelUpEvent>(this.OnBoardLevelUp);
            base.Events.AddListener<Events.BoardGameOverEvent>(this.OnBoardGameOver);
            base.Events.AddListener<Events.ApplicationStatusEvent>(this.OnStatus);
        }

        public override void UnsubscribeEvents()
        {
            base.Events.RemoveListener<Events.GameStateEvent>(this.OnGameState);
            base.Events.RemoveListener<Events.BoardLevelUpEvent>(this.OnBoardLevelUp);
            base.Events.RemoveListener<Events.BoardGameOverEvent>(this.OnBoardGameOver);
            base.Events.RemoveListener<Events.ApplicationStatusEvent>(this.OnStatus);
        }

        protected virtual void OnStatus(Events.ApplicationStatusEvent e)
        {
            this.PrintLevelUpTestSummary();
        }

        protected virtual bool GetIsRunning()
        {
            return this.running;
        }

        protected virtual void OnGameState(Events.GameStateEvent e)
        {
            switch(e.State)
            {
                case GameState.New:
                    break;
                case GameState.Ready:
                    break;
                case GameState.LevelUp:
                    break;
                case GameState.NewLevel:
                    // Extra pause of 1 second when a new level starts.
                    this.waitDuration += 1.0f;
                    break;
                case GameState.GameOver:
                    break;
            }
        }

        protected virtual void OnBoardLevelUp(Events.BoardLevelUpEvent e)
        {
            // Extra pause of 5 seconds on level up.
            this.waitDuration += 5.0f;
            this.PrintLevelUpTestSummary();
        }

        protected virtual void OnBoardGameOver(Events.BoardGameOverEvent e)
        {
            // Extra pause of 10 seconds on game over. In single-shot mode this handler also ends
            // the run.
            this.waitDuration += 10.0f;
            if (this.SingleShot == true)
            {
                this.running = false;
            }
        }

        protected virtual Random.SeedMetadata GetRandomSeed()
        {
            var metadata = new Random.SeedMetadata();
            // Seeds are drawn between the hex values 10000 and FFFFF. Integer Random.Range
            // excludes the upper bound, so a seed is always five uppercase hex digits from 10000
            // to FFFFE.
            var min = int.Parse("10000", NumberStyles.HexNumber);
            var max = int.Parse("FFFFF", NumberStyles.HexNumber);
            var random = UnityEngine.Random.Range(min, max);
            metadata.Seed = random.ToString("X");
            return metadata;
        }
    }
}
