using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using BRIREVAN.Events;

namespace BRIREVAN.Audio
{
    /// <summary>
    /// Holds the music, ambient and sound effect volumes (0..1) and plays the music. The volumes
    /// are loaded from Settings on Awake and written back by Save. A volume change raises
    /// MusicVolumeEvent, on which tracks take up the volume of their category.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class AudioManager : BehaviourBase
    {
        public AudioSource musicAudioSource;

        [Range(0.0f, 1.0f)]
        [SerializeField]
        private float musicVolume = 1.0f;
        [Range(0.0f, 1.0f)]
        [SerializeField]
        private float ambientVolume = 1.0f;
        [Range(0.0f, 1.0f)]
        [SerializeField]
        private float sfxVolume = 1.0f;

        public float MusicVolume
        {
            get { return musicVolume; }
            set
            {
                musicVolume = value;
                musicAudioSource.volume = value;
                Events.Raise(new MusicVolumeEvent());
            }
        }

        public float AmbientVolume
        {
            get { return ambientVolume; }
            set
            {
                ambientVolume = value;
                Events.Raise(new MusicVolumeEvent());
            }
        }

        public float SfxVolume
        {
            get { return sfxVolume; }
            set
            {
                sfxVolume = value;
                Events.Raise(new MusicVolumeEvent());
            }
        }

        protected void Awake()
        {
            if (musicAudioSource == null)
            {
                musicAudioSource = GetComponent<AudioSource>();
            }

            // Saved volumes replace the defaults.
            string json = Settings.GetString(SettingsKey.Audio);
            if (!string.IsNullOrEmpty(json))
            {
                JObject data = JObject.Parse(json);
                musicVolume = data.Value<float>("musicVolume");
                ambientVolume = data.Value<float>("ambientVolume");
                sfxVolume = data.Value<float>("sfxVolume");
            }

            musicAudioSource.volume = musicVolume;
        }

        /// <summary>
        /// Starts the music after delay seconds.
        /// </summary>
        public void Play(float delay)
        {
            musicAudioSource.PlayDelayed(delay);
        }

        public void Stop()
        {
            musicAudioSource.Stop();
        }

        /// <summary>
        /// Writes the volumes to Settings.
        /// </summary>
        public void Save()
        {
            JObject data = new JObject();
            data["musicVolume"] = musicVolume;
            data["ambientVolume"] = ambientVolume;
            data["sfxVolume"] = sfxVolume;
            Settings.SetString(SettingsKey.Audio, data.ToString(Formatting.None));
            Settings.Save();
        }
    }
}
