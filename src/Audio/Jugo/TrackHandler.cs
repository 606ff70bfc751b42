/*
 * Gives the handler a shared table of semitone samples. When UseAudioSamples is set, a token
 * number is played by finding the listed sample whose Name matches a probe built from that number
 * and the track's designPitch. Without samples, the base pitch-shift formula is used.
 */
using System.Collections.Generic;
using BRIREVAN.Events;

namespace BRIREVAN.Audio.Jugo
{
    // Subclasses (from BRIREVAN framework) TrackHandler:
    public class TrackHandler : BRIREVAN.Audio.TrackHandler
    {
        protected override List<AudioSample> GetAudioSamples()
        {
            if (audioSamples == null)
            {
                audioSamples = new List<AudioSample>();

                // Built once into the static list that every TrackHandler shares. It holds numbers
                // 0–14 and 16–20 at modifier 0.75, then the same numbers at 0.5, 40 entries in
                // all.
                for (int i = 0; i <= 14; i++)
                {
                    AudioSamples.Add(new AudioSample { Number = i, Modifier = 0.75f });
                }

                for (int i = 16; i <= 20; i++)
                {
                    AudioSamples.Add(new AudioSample { Number = i, Modifier = 0.75f });
                }

                for (int i = 0; i <= 14; i++)
                {
                    AudioSamples.Add(new AudioSample { Number = i, Modifier = 0.5f });
                }

                for (int i = 16; i <= 20; i++)
                {
                    AudioSamples.Add(new AudioSample { Number = i, Modifier = 0.5f });
                }
            }

            return audioSamples;
        }

        public override void PlaySemiTone(int number, float duration = 0.0f)
        {
            if (UseAudioSamples)
            {
                AudioSample sample = new AudioSample { Number = number, Modifier = designPitch };
                // Matching is by Name alone; when no listed sample has the probe's Name, an error
                // is logged and nothing plays.
                AudioSample found = AudioSamples.Find(s => s.Name == sample.Name);
                if (found != null)
                {
                    PlaySemiTone(found, duration);
                }
                else
                {
                    Log.Error(string.Format("TrackHandler.PlaySemiTone(number: {0}, duration: {1}) designPitch {2}, name {3} unable to find sample for sampleName {4}", number, duration, designPitch, name, sample));
                }
            }
            else
            {
                base.PlaySemiTone(number, duration);
            }
        }
    }
}
