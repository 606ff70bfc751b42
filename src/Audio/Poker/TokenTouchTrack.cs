/*
 * Plays the track for as long as a token is held: touch-down starts it at once and touch-up stops
 * it. Touch-downs after game over are ignored.
 */
using BRIREVAN.Events;

namespace BRIREVAN.Audio.Poker
{
    // Subclasses TrackHandler:
    public class TokenTouchTrack : TrackHandler
    {
        #region Overriden ModuleBehaviour Methods
        public override void SubscribeEvents()
        {
            base.SubscribeEvents();

            Events.AddListener<TokenTouchDownEvent>(OnTokenTouchDown);
            Events.AddListener<TokenTouchUpEvent>(OnTokenTouchUp);
        }
        #endregion
        #region Overriden VSEventHandler Methods
        public override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            Events.RemoveListener<TokenTouchDownEvent>(OnTokenTouchDown);
            Events.RemoveListener<TokenTouchUpEvent>(OnTokenTouchUp);
        }
        #endregion
        #region Private Methods
        private void OnTokenTouchDown(TokenTouchDownEvent e)
        {
            if (Game.State == GameState.GameOver)
            {
                return;
            }

            // Passing false skips beat sync, so the sound starts on the touch itself rather than
            // on the next Sync beat.
            Play(false);
        }

        private void OnTokenTouchUp(TokenTouchUpEvent e)
        {
            Stop();
        }
        #endregion
    }
}
