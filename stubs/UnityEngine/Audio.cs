// Stand-in for Unity's audio: AudioSource plays an AudioClip silently for the clip's length (in real time), and logs
// one line per clip started ("sound <clip> <volume>") so that what would be heard can be seen.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }

    public sealed class AudioSource : Behaviour
    {
        float endsAt = float.NegativeInfinity, startsAt;
        public AudioClip clip { get; set; }
        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        float vol = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        /// <summary>True from Play until the clip's length (divided by pitch) has passed, or until Stop; always while looping.</summary>
        public bool isPlaying => Time.unscaledTime >= startsAt && (Time.unscaledTime < endsAt || (loop && endsAt > float.NegativeInfinity));

        public void Play() => PlayDelayed(0f);
        public void PlayDelayed(float delay)
        {
            if (clip == null) return;
            startsAt = Time.unscaledTime + delay;
            endsAt = startsAt + clip.length / Mathf.Max(0.01f, Mathf.Abs(pitch));
            Debug.Log($"sound {clip.name} {volume:0.00}");
        }
        public void Stop() => endsAt = float.NegativeInfinity;
    }
}
