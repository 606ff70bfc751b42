/*
 * Records board play into the command recorder's file as one JSON value per line. A new recording
 * starts with the product version, then a one-line game snapshot with the shuffle bag and
 * controller sections removed. While in Record state, every handled move command is appended. Save
 * requests pass through Validate, which checks the last recorded turn against the current turn and
 * the header's level id. Game reset resets the recorder. BoardCommandPlayer reads back the same
 * layout: version, then snapshot, then moves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BRIREVAN.Commands;
using BRIREVAN.Events;
using BRIREVAN.Products;
using UnityEngine;

namespace BRIREVAN.Boards
{
    public class BoardCommandRecorder : Commands.CommandRecorder
    {
        public BoardCommandRecorder() : base()
        {
        }

        public override void SubscribeEvents()
        {
            base.SubscribeEvents();
            this.Events.AddListener<GameControllerInitializedEvent>(this.OnGameControllerInitialized);
            this.Events.AddListener<GameStateEvent>(this.OnGameState);
            this.Events.AddListener<MoveResolvedEvent>(this.OnBoardResolved);
            this.Events.AddListener<GameResetEvent>(this.OnGameReset);
            this.Events.AddListener<BoardMoveCommandEvent>(this.OnBoardMoveCommand);
        }

        public override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            this.Events.RemoveListener<GameControllerInitializedEvent>(this.OnGameControllerInitialized);
            this.Events.RemoveListener<GameStateEvent>(this.OnGameState);
            this.Events.RemoveListener<MoveResolvedEvent>(this.OnBoardResolved);
            this.Events.RemoveListener<GameResetEvent>(this.OnGameReset);
            this.Events.RemoveListener<BoardMoveCommandEvent>(this.OnBoardMoveCommand);
        }

        protected void OnGameControllerInitialized(GameControllerInitializedEvent e)
        {
            if(this.IsNewRecording())
            {
                // Record the version
                this.Write(Product.Instance.Version.Serialize());

                // Record the string for parsing
                JObject header = JObject.Parse(Game.BuildSnapshot());

                // These lookups assume the snapshot holds game.campaign.level.
                if (header["game"]["campaign"]["level"]["shuffleBag"] != null)
                {
                    // The value's Parent is its JProperty, so removing it deletes both the key and
                    // its value from the header.
                    header["game"]["campaign"]["level"]["shuffleBag"].Parent.Remove();
                }

                if (header["game"]["campaign"]["level"]["shuffleBags"] != null)
                {
                    header["game"]["campaign"]["level"]["shuffleBags"].Parent.Remove();
                }

                if (header["game"]["controller"] != null)
                {
                    header["game"]["controller"].Parent.Remove();
                }

                // Formatting.None keeps the header on one line, so Validate can read it back as
                // lines[1].
                this.Write(header.ToString(Formatting.None));
            }
        }

        protected virtual void OnGameState(GameStateEvent e)
        {
            switch (e.State)
            {
                case GameState.New:
                    break;
                case GameState.Ready:
                    break;
            }
        }

        protected virtual void OnBoardMoveCommand(BoardMoveCommandEvent e)
        {
            // Move commands are ignored unless the recorder is in Record state.
            if (this.State != Commands.CommandRecorderState.Record)
            {
                return;
            }

            // Only events that a handler has marked Handled are written, so a raised but unhandled
            // command leaves no line.
            if (e.Handled == true)
            {
                // The whole event is serialized. Validate later reads the "turn" or "Turn" field
                // back from the last such line.
                var data = JsonConvert.SerializeObject(e, Formatting.None);
                this.Write(data);
            }
        }

        protected virtual void OnBoardResolved(MoveResolvedEvent e)
        {
        }

        protected virtual void OnGameReset(GameResetEvent e)
        {
            this.Reset();
        }

        protected override void OnCommandRecorderSave(CommandRecorderSaveEvent e)
        {
            if (e.Handled == false)
            {
                try
                {
                    int turn = Game.Campaign.Level.Turn - 1; // the commands are being recorded a turn behind the current board autoplay (due to "BoardMoveCommandEvent")
                    string levelId = Game.Campaign.Level.Id;
                    // A save only goes through if the last recorded move matches turn and the
                    // current level id; otherwise the error is logged and nothing is saved.
                    if (this.Validate(turn, levelId))
                    {
                        this.Save(e.Filename, e);
                    }
                    else
                    {
                        Log.Error($"BoardCommandRecorder.OnCommandRecorderSave(e: {e}) failed Validate");
                    }
                }
                catch (Exception ex)
                {
                    Log.Error($"BoardCommandRecorder.OnCommandRecorderSave(e: {e}) failed with {ex}");
                }
            }
        }

        /// <summary>
        /// Returns true only when the last line has a turn field equal to turn and, if id is given,
        /// the header's level id equals id. A missing file, fewer than three lines, no turn field
        /// or any parse error gives false. Example: Level.Turn 8 is passed as 7, so a last line
        /// with turn 7 passes.
        /// </summary>
        public virtual bool Validate(int turn, string id = null, string filename = null)
        {
            bool isValid = false;
            if (string.IsNullOrEmpty(filename))
            {
                // With no filename given, the recorder's current file is checked.
                filename = CommandRecorder.Filename;
            }
            try
            {
                if(System.IO.File.Exists(filename) == false)
                {
                    Log.Error($"BoardCommandRecorder.Validate() validation failed, filename does not exist {filename}");
                    return false;
                }

                string[] lines = System.IO.File.ReadAllLines(filename);
                // Fewer than three lines means only the version and header exist, with no recorded
                // move.
                if (lines.Count() < 3)
                {
                    UnityEngine.Debug.Log($"BoardCommandRecorder.Validate(turn: {turn}, id: {id}, filename: {filename}) lines.Count() < 3, returning false");
                    return false;
                }

                    string move = lines.Last();
                    JObject lastMove = JObject.Parse(move);
                    // If the last line has no turn field, isValid stays false and the result is
                    // false.
                    if (lastMove["turn"] != null || lastMove["Turn"] != null)
                    {
                        // The case-insensitive lookup accepts either spelling of the turn field.
                        var val = lastMove.GetValue("turn", StringComparison.OrdinalIgnoreCase).Value<int>();
                        int result = turn - val;
                        if (result == 0)
                        {
                            isValid = true;
                        }
                        else
                        {
                            Log.Error($"BoardCommandRecorder.Validate() validation failed, previous Turn {val}, current Turn {turn}");
                        }
                    }

                    // The level check can only clear isValid, never set it, so a matching id alone
                    // does not pass.
                    if(id != null)
                    {
                        string startingPoint = lines[1];
                        JObject header = JObject.Parse(startingPoint);
                        string levelId = (string)header["game"]["campaign"]["level"]["id"];
                        if(levelId != id)
                        {
                            isValid = false;
                            Log.Error($"BoardCommandRecorder.Validate() validation failed, previous looking for levelId {levelId}, found id {id}");
                        }
                    }
            }
            catch(Exception ex)
            {
                Log.Error($"BoardCommandRecorder.Validate() failed with {ex.ToString()}");
            }                               

            return isValid;
        }
    }
}
