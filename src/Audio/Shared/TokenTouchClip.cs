/*
 * Plays the clip once per token touch-down and stops it on touch-up, so a quick tap can cut the
 * sound short. Touch-downs after game over are ignored, while touch-ups are always handled.
 */
using BRIREVAN.Events;
using BRIREVAN.Audio;

namespace BRIREVAN.Audio.Shared
{
    // Subclasses TrackHandler:
    public class TokenTouchClip : TrackHandler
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
            // PlayOnce restarts a clip still playing from an earlier touch rather than layering a
            // second copy on the same source.
            PlayOnce();
        }

        // Called by TokenTouchUpEvent events.
        private void OnTokenTouchUp(TokenTouchUpEvent e)
        {
            Stop();
        }
        #endregion

    }
}
