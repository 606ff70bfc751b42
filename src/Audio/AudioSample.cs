using System.Globalization;
using UnityEngine;

namespace BRIREVAN.Audio
{
    /// <summary>
    /// A tone a track can play: Number semitones above the Modifier pitch, or its own Clip when it
    /// has one.
    /// </summary>
    public class AudioSample
    {
        public int Number { get; set; }

        public float Modifier { get; set; }

        public AudioClip Clip { get; set; }

        /// <summary>
        /// Identifies the tone by modifier and number, e.g. "0.75_12"; samples are looked up by it.
        /// </summary>
        public string Name
        {
            get { return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", Modifier, Number); }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
