namespace BRIREVAN.Audio
{
    /// <summary>
    /// The volume category a track plays at; Off keeps the track silent.
    /// </summary>
    public enum AudioVolume
    {
        Off,
        Music,
        Ambient,
        Sfx
    }
}
