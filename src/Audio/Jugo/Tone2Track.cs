/*
 * Plays a short sound at the AudioSource's current pitch when a token is released, unless the game
 * is over.
 */
using UnityEngine;
using BRIREVAN.Events;

namespace BRIREVAN.Audio.Jugo
{
    // Subclasses TrackHandler:
    public class Tone2Track : TrackHandler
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

            Events.AddListener<TokenTouchUpEvent>(OnTokenTouchUp);
        }

        public override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            Events.RemoveListener<TokenTouchUpEvent>(OnTokenTouchUp);
        }

        private void OnTokenTouchUp(TokenTouchUpEvent e)
        {
            if (Game.State == GameState.GameOver)
            {
                return;
            }

            // Starts immediately instead of waiting for a Sync beat, restarting the track if it is
            // already playing, and schedules a stop two seconds later.
            Play(false, 2.0f);
        }
        #endregion
    }
}
