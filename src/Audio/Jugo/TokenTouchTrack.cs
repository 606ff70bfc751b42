/*
 * Plays a pitched note for each board token sound event whose coordinate lies in the board's move
 * region, using the token's Number as the semitone offset. The track stops when sound is switched
 * off, when a menu opens or when the game controller is destroyed. Token sounds are ignored while
 * the game is over or levelling up.
 */
using BRIREVAN.Events;
using UnityEngine;

namespace BRIREVAN.Audio.Jugo
{
    // Subclasses TrackHandler:
    public class TokenTouchTrack : TrackHandler
    {
        #region Protected Members
        /// <summary>
        /// Longest time a touched token's note is held, in seconds; a stop is scheduled this long
        /// after the note starts unless a sound-off event stops it sooner.
        /// </summary>
        protected float durationMax = 10.0f;
        #endregion
        #region Overriden ModuleBehaviour Methods
        public override void SubscribeEvents()
        {
            base.SubscribeEvents();
            Events.AddListener<BoardTokenSoundEvent>(OnBoardTokenSound);
            Events.AddListener<GameControllerDestroyEvent>(OnGameControllerDestroy);
            Events.AddListener<Events.UI.MenuOpenEvent>(OnMenuOpen);
        }
        #endregion
        #region Overriden VSEventHandler Methods
        public override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            Events.RemoveListener<BoardTokenSoundEvent>(OnBoardTokenSound);
            Events.RemoveListener<GameControllerDestroyEvent>(OnGameControllerDestroy);
            Events.RemoveListener<Events.UI.MenuOpenEvent>(OnMenuOpen);
        }
        #endregion
        #region Protected Methods
        protected virtual void OnMenuOpen(Events.UI.MenuOpenEvent e)
        {
            Stop();
        }

        // Called by GameControllerDestroyEvent events.
        public void OnGameControllerDestroy(GameControllerDestroyEvent e)
        {
            Stop();
        }

        // Called by BoardTokenSoundEvent events.
        protected virtual void OnBoardTokenSound(BoardTokenSoundEvent e)
        {
            if (Game.State == GameState.GameOver || Game.State == GameState.LevelUp)
            {
                Log.Warning(string.Format("Jugo.TokenTouchTrack.OnBoardTokenSound() returning on GameState {0}", Game.State));
                return;
            }

            if (e.SoundOn)
            {
                // Only coordinates inside the move region sound. The token's Number is read from
                // the board's token map using the same key.
                if (e.Board.MoveRegion.Contains(e.Coordinate.Key))
                {
                    // touching an edge token
                    PlaySemiTone(e.Board.Tokens[e.Coordinate.Key].Number, durationMax);
                }
            }
            else
            {
                // A sound-off event ends the note early, fading it out when fadeOutTime is above
                // zero.
                Stop();
            }
        }
        #endregion
    }
}
