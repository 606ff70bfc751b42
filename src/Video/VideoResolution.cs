using Newtonsoft.Json;

namespace BRIREVAN.Video
{
    /// <summary>
    /// A screen mode: size, refresh rate, fullscreen and vertical sync. Stored as JSON under
    /// SettingsKey.Video; the string constructor reads back what Serialize writes.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class VideoResolution
    {
        [JsonProperty("width")]
        public int Width { get; set; }

        [JsonProperty("height")]
        public int Height { get; set; }

        /// <summary>
        /// Hertz; 0 when not known or not stored.
        /// </summary>
        [JsonProperty("refreshRate")]
        public int RefreshRate { get; set; }

        [JsonProperty("fullscreen")]
        public bool Fullscreen { get; set; }

        /// <summary>
        /// Vertical blanks per frame (QualitySettings.vSyncCount); 0 is off.
        /// </summary>
        [JsonProperty("vSyncCount")]
        public int VSyncCount { get; set; }

        public VideoResolution(int width, int height, int refreshRate, bool fullscreen)
        {
            Width = width;
            Height = height;
            RefreshRate = refreshRate;
            Fullscreen = fullscreen;
        }

        /// <summary>
        /// Reads the JSON written by <see cref="Serialize"/>; missing fields keep 0 / false.
        /// </summary>
        public VideoResolution(string json)
        {
            JsonConvert.PopulateObject(json, this);
        }

        public string Serialize(bool pretty)
        {
            return JsonConvert.SerializeObject(this, pretty ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// The label shown in the resolution dropdown, e.g. "1920 x 1080 @ 60Hz".
        /// </summary>
        public override string ToString()
        {
            if (RefreshRate > 0)
            {
                return string.Format("{0} x {1} @ {2}Hz", Width, Height, RefreshRate);
            }
            return string.Format("{0} x {1}", Width, Height);
        }

        /// <summary>
        /// Same mode: size, refresh rate and fullscreen equal (vertical sync is a setting, not
        /// part of the mode).
        /// </summary>
        public override bool Equals(object obj)
        {
            VideoResolution other = obj as VideoResolution;
            return other != null
                && Width == other.Width
                && Height == other.Height
                && RefreshRate == other.RefreshRate
                && Fullscreen == other.Fullscreen;
        }

        public override int GetHashCode()
        {
            return ((Width * 397) ^ Height) * 397 ^ RefreshRate;
        }
    }
}
