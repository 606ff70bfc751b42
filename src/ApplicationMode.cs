namespace BRIREVAN
{
    /// <summary>
    /// Whether the player plays or a recording is played back.
    /// </summary>
    public enum ApplicationMode
    {
        Normal = 0,
        Playback
    }
}
