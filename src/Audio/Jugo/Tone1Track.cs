/*
 * Sounds a note while a token is held. Touch-down raises the pitch with the token's Number and
 * starts playback at once, and touch-up stops it. Touch-downs after game over are ignored, but
 * touch-ups still stop the track.
 */
using UnityEngine;
using BRIREVAN.Events;

namespace BRIREVAN.Audio.Jugo
{
    // Subclasses TrackHandler:
    public class Tone1Track : TrackHandler
    {
        #region Public Members

        // Pitch semitone increment, 12 is an octave... value is added to audio pitch value
        [Range(0.0f, 1.0f)]
        public float toneIncrement = 0.1f;

        #endregion

        #region Overridden VSEventHandler Methods
        public override void SubscribeEvents()
        {
            base.SubscribeEvents();

            Events.AddListener<TokenTouchDownEvent>(OnTokenTouchDown);
            Events.AddListener<TokenTouchUpEvent>(OnTokenTouchUp);
        }

        public override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            Events.RemoveListener<TokenTouchDownEvent>(OnTokenTouchDown);
            Events.RemoveListener<TokenTouchUpEvent>(OnTokenTouchUp);
        }

        private void OnTokenTouchDown(TokenTouchDownEvent e)
        {
            if (Game.State == GameState.GameOver)
            {
                return;
            }

            // Pitch rises linearly, not by semitone ratio: with designPitch 1.0 and toneIncrement
            // 0.1, token 5 gives 1.5, and token 25 gives 3.5, which is clamped to 3.0.
            Audio.pitch = Mathf.Clamp(designPitch + toneIncrement * e.Token.Number, 0.0f, 3.0f);

            Play(false);
        }

        private void OnTokenTouchUp(TokenTouchUpEvent e)
        {
            Stop();
        }
        #endregion
    }
}
