// Base class for Metaphor level track handler.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BRIREVAN.Events;

namespace BRIREVAN.Audio
{
    // Tracks are synced using BeatObserver.
    [RequireComponent(typeof(AudioSource))]
    [RequireComponent(typeof(BeatObserver))]
    public abstract class TrackHandler : EventHandler
    {
        /// <summary>
        /// Whether the track is meant to be playing; each frame, Update compares it with
        /// Audio.isPlaying and starts or stops the source to bring the two in line.
        /// </summary>
        bool on;

        public AudioVolume MasterVolume; // volume type as levels are specified like this instead of frequencies
        #region Public Members

        [Range(0.0f, 1.0f)]
        public float level = 1.0f; // audio volume will be multiplied by this (.5f), bound 0f, 1f
        [Range(0.0f, 1.0f)]
        public float levelIncrement = 0.1f; // amount to increase/decrease
        [Range(0.0f, 1.0f)]
        public float pitchIncrement = 0.1f; // amount to increase/decrease
        [Range(0.0f, 10.0f)]
        public float fadeInTime = 2.0f; // fade in time for looping clips
        [Range(0.0f, 10.0f)]
        public float fadeOutTime = 0.5f; // fade out time for looping clips
        public AutoMotion.EaseType fadeEaseType = AutoMotion.EaseType.Linear;

        /// <summary>
        /// Inspector level, captured in Awake before anything changes it.
        /// </summary>
        protected float designLevel;
        /// <summary>
        /// AudioSource pitch captured in Awake. Semitone and tone offsets are computed from it, so
        /// repeated pitch changes do not compound.
        /// </summary>
        protected float designPitch;
        #endregion
        #region Private Members
        /// <summary>
        /// True while FadeTo runs; it keeps Update from cutting off a track that is fading out
        /// after Stop.
        /// </summary>
        bool fading;
        #endregion

        #region Public Properties
        public bool UseAudioSamples = false;
        public AudioSource Audio { get; set; }
        /// <summary>
        /// Read through GetAudioSamples so that subclasses can fill the shared list lazily. The
        /// base returns the static field as it is, which stays null until some subclass assigns it.
        /// </summary>
        public List<AudioSample> AudioSamples { get { return GetAudioSamples(); } }
        protected BeatObserver beatObserver;
        #endregion
        #region Protected/Private Properties
        private float masterVolume { get { return GetMasterVolume(); } }
        /// <summary>
        /// Volume excludes level: setting 0.8 with level 0.5 puts 0.4 on the AudioSource, and
        /// reading it divides by level again.
        /// </summary>
        public float Volume { get { return GetVolume(); } set { SetVolume(value); } }
        #endregion
        /// <summary>
        /// Static, so one list is shared by every TrackHandler instance of every subclass.
        /// </summary>
        protected static List<AudioSample> audioSamples = null;

        #region MonoBehaviour Lifecycle
        protected void Awake()
        {
            // Every Play and Stop path reads Audio, so Awake must have run before any of them.
            Audio = GetComponent<AudioSource>();
            designLevel = level;
            designPitch = Audio.pitch;
        }
        #endregion
        #region Overridden VSEventHandler Methods
        protected virtual void Start()
        {
            // Update dereferences this whenever the track is on but silent.
            beatObserver = GetComponent<BeatObserver>();
        }

        public override void SubscribeEvents()
        {
            // Only the music-volume event is handled here; subclasses call this first and then add
            // their own listeners.
            Events.AddListener<MusicVolumeEvent>(OnMusicVolume);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<MusicVolumeEvent>(OnMusicVolume);
        }

        protected virtual void OnMusicVolume(MusicVolumeEvent e)
        {
            // Reapplies the current master level for this track's volume type, so a volume change
            // reaches tracks that are already playing.
            Volume = masterVolume;
        }

        protected virtual void Update()
        {
            if (on == Audio.isPlaying)
            {
                // exit if nothing to do
                return;
            }

            // Off and not fading means the track was stopped and any fade-out has finished. This
            // is where an unforced Stop finally ends playback.
            if (!on && !fading)
            {
                Audio.Stop();
            }
            else if (on && beatObserver.beatMask.HasFlag(BeatMask.Sync))
            {
                // A track that is on but silent starts only on a beat flagged Sync. This is how
                // synced Play waits for the beat. A track fading out is left to its fade.
                Audio.Play();
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Starts the track, restarting it if it is already playing. With sync true it only sets
        /// the on flag, and Update starts the source on the next Sync beat; with sync false it
        /// plays at once.
        /// </summary>
        public virtual void Play(bool sync = true)
        {
            // use AudioVolume.Off to avoid playing external mp3s - exit
            if (on && MasterVolume == AudioVolume.Off)
            {
                return;
            }

            if (Audio.isPlaying)
            {
                // A forced stop cancels every running coroutine, including earlier stop timers and
                // fades, and silences the source immediately.
                Stop(true);
            }

            // Fade-in starts from zero and rises to the master level over fadeInTime; with a
            // fadeInTime of zero, the volume jumps straight to that level.
            if (fadeInTime > 0.0f)
            {
                StartCoroutine(FadeTo(masterVolume, fadeInTime, fadeEaseType));
            }
            else
            {
                Volume = masterVolume;
            }

            on = true;

            if (!sync)
            {
                Audio.Play();
            }
        }

        /// <summary>
        /// Synced play that stops itself after duration seconds.
        /// </summary>
        public virtual void Play(float duration)
        {
            // use AudioVolume.Off to avoid playing external mp3s - exit
            if (on && MasterVolume == AudioVolume.Off)
            {
                return;
            }

            Play(true);
            // The timer is started after Play because the forced Stop inside Play calls
            // StopAllCoroutines, which would cancel a timer started earlier.
            StartCoroutine(WaitAndExecute(duration, () => Stop()));
        }

        /// <summary>
        /// Same as Play(float), but the caller chooses whether to wait for a Sync beat.
        /// </summary>
        public virtual void Play(bool sync, float duration)
        {
            // use AudioVolume.Off to avoid playing external mp3s - exit
            if (on && MasterVolume == AudioVolume.Off)
            {
                return;
            }

            Play(sync);
            StartCoroutine(WaitAndExecute(duration, () => Stop()));
        }

        // duration = 0.0f means let clip end
        public virtual void PlaySemiTone(AudioSample sample, float duration = 0.0f)
        {
            // Without a clip, the sample shifts the current clip's pitch to Modifier ×
            // 2^(Number/12). Modifier 0.5 with Number 12 gives 1.0, and 0.75 with Number 7 gives
            // about 1.12, clamped to the range 0–3.
            if (sample.Clip == null)
            {
                float semiToneRatio = Mathf.Pow(2.0f, 1.0f / 12.0f);
                float factor = sample.Modifier * Mathf.Pow(semiToneRatio, sample.Number);
                Audio.pitch = Mathf.Clamp(factor, 0.0f, 3.0f);
            }
            else
            {
                // A sample that has its own clip replaces the source's clip and plays unshifted.
                Audio.pitch = 1.0f;
                Audio.clip = sample.Clip;
            }

            // Both branches start at once without beat sync; a positive duration also schedules
            // the stop.
            if (duration > 0.0f)
            {
                Play(false, duration);
            }
            else
            {
                Play(false);
            }
        }

        // duration = 0.0f means let clip end
        public virtual void PlaySemiTone(int number, float duration = 0.0f)
        {
            float semiToneRatio = Mathf.Pow(2.0f, 1.0f / 12.0f);
            // Offsets are relative to designPitch. With designPitch 1.0, number 12 gives 2.0 (one
            // octave up) and number 24 gives 4.0, which is clamped to 3.0; negative numbers lower
            // the pitch.
            float factor = designPitch * Mathf.Pow(semiToneRatio, number);
            Audio.pitch = Mathf.Clamp(factor, 0.0f, 3.0f);

            if (duration > 0.0f)
            {
                Play(false, duration);
            }
            else
            {
                Play(false);
            }
        }

        /// <summary>
        /// Ignored while the track is on. Volume is set without a fade, and the stop timer covers
        /// delay plus clip length because the timer starts now while the clip starts only after the
        /// delay.
        /// </summary>
        public virtual void PlayDelay(float delay)
        {
            if (on)
            {
                return;
            }

            on = true;
            Volume = masterVolume;
            StartCoroutine(WaitAndExecute(delay + Audio.clip.length, () => Stop()));
            Audio.PlayDelayed(delay);
        }

        // Used by GameOverClip, TokenTouchClip
        public virtual void PlayOnce()
        {
            // Like Play(false), but without the Off check, and it schedules its own stop so that
            // the fade-out ends as the clip does.
            if (Audio.isPlaying)
            {
                Stop(true);
            }

            if (fadeInTime > 0.0f)
            {
                StartCoroutine(FadeTo(masterVolume, fadeInTime, fadeEaseType));
            }
            else
            {
                Volume = masterVolume;
            }

            on = true;

            if (fadeOutTime > 0.0f)
            {
                // With a 3 s clip and fadeOutTime 0.5, the stop fires at 2.5 s and the fade
                // reaches zero at 3 s.
                StartCoroutine(WaitAndExecute(Audio.clip.length - fadeOutTime, () => Stop()));
            }

            Audio.Play();
        }

        public virtual void Stop()
        {
            Stop(false);
        }

        /// <summary>
        /// A forced stop silences the source at once. An unforced stop fades out and leaves Update
        /// to stop the source when the fade ends.
        /// </summary>
        public virtual void Stop(bool force)
        {
            // Nothing to do when the track is neither on nor audible.
            if (!on && !Audio.isPlaying)
            {
                return;
            }

            // Off but still audible means a fade-out is running; only a forced stop cuts it short.
            if (!on && !force)
            {
                return;
            }

            // Cancels pending stop timers and any fade-in so they cannot act after this stop.
            StopAllCoroutines();

            on = false;
            fading = false;

            if (fadeOutTime > 0.0f && !force)
            {
                StartCoroutine(FadeTo(0.0f, fadeOutTime, fadeEaseType));
            }
            else
            {
                Audio.Stop();
            }
        }
        #endregion
        #region Auto Motion
        /// <summary>
        /// Runs onComplete once after duration seconds, unless StopAllCoroutines cancels it first.
        /// </summary>
        public IEnumerator WaitAndExecute(float duration, System.Action onComplete)
        {
            yield return WaitFor.Seconds(duration);
            onComplete();
        }

        public IEnumerator FadeTo(float target, float duration, AutoMotion.EaseType easeType)
        {
            // A fade up starts at zero and a fade down starts at the full master level, not at the
            // current volume. A linear fade to 0.8 over 2 s gives 0.2 at 0.5 s.
            float elapsed = 0.0f,
                volume = masterVolume,
                start = target > 0.0f ? 0.0f : volume,
                range = target - start;

            #region Ease
            Easer ease = AutoMotion.Ease.FromType(easeType);
            #endregion
            fading = true;

            Volume = start;

            while (elapsed < duration)
            {
                // MoveTowards caps elapsed at duration, so the last step evaluates the ease at
                // exactly 1; a zero duration skips the loop entirely.
                elapsed = Mathf.MoveTowards(elapsed, duration, Time.deltaTime);
                volume = start + range * ease(elapsed / duration);
                Volume = volume;
                yield return null;
            }

            // Sets the exact target in case the ease does not end at 1.
            Volume = target;

            fading = false;
        }
        #endregion
        #region Protected/Private Methods
        protected virtual List<AudioSample> GetAudioSamples()
        {
            return audioSamples;
        }

        protected virtual float GetVolume()
        {
            return Audio.volume / level;
        }

        protected virtual void SetVolume(float value)
        {
            Audio.volume = value * level;
        }

        protected virtual float GetMasterVolume()
        {
            // Maps the track's volume type to an AudioManager level. Any other value, Off
            // included, logs a warning and uses the music level.
            switch (MasterVolume)
            {
                case AudioVolume.Music:
                    return AudioManager.MusicVolume;
                case AudioVolume.Ambient:
                    return AudioManager.AmbientVolume;
                case AudioVolume.Sfx:
                    return AudioManager.SfxVolume;
                default:
                    Log.Warning(string.Format("TrackHandler.GetMasterVolume() ID={0} setting MusicVolume for unhandled volume={1}", GetInstanceID(), MasterVolume));
                    return AudioManager.MusicVolume;
            }
        }

        public override string ToString()
        {
            return string.Format("{0}", base.ToString());
        }
        #endregion
    }
}
