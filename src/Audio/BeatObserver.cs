using UnityEngine;

namespace BRIREVAN.Audio
{
    /// <summary>
    /// Beat clock of a track: beatMask holds Sync during the frame in which a beat falls, every
    /// 60 / bpm seconds of game time, so tracks played with sync start together on the beat.
    /// </summary>
    public class BeatObserver : MonoBehaviour
    {
        /// <summary>
        /// Beats per minute.
        /// </summary>
        public float bpm = 120f;

        /// <summary>
        /// The beats of the current frame.
        /// </summary>
        public BeatMask beatMask;

        float sinceBeat;

        protected void Update()
        {
            sinceBeat += Time.deltaTime;
            float beat = 60f / bpm;
            if (sinceBeat >= beat)
            {
                sinceBeat %= beat;
                beatMask = BeatMask.Sync;
            }
            else
            {
                beatMask = 0;
            }
        }
    }
}
