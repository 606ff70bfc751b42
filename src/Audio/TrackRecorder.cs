/*
 * Steps through every sample of the linked track handler, playing each for one second with a
 * half-second gap before the next.
 */
using System.Collections;
using UnityEngine;

namespace BRIREVAN.Audio
{
    public class TrackRecorder : BehaviourBase
    {
        public TrackHandler trackHandler;

        protected virtual IEnumerator PlayAllSemiTones()
        {
            foreach (AudioSample sample in trackHandler.AudioSamples)
            {
                trackHandler.PlaySemiTone(sample, 1.0f);
                yield return WaitFor.Seconds(1.5f);
            }
        }
    }
}
