namespace BRIREVAN.Commands
{
    /// <summary>
    /// Defines command player buttons that are also bound by the playback speed.
    /// </summary>
    public enum CommandPlayerButtonKind
    {
        /// <summary>
        /// Any other button; selectable by state alone.
        /// </summary>
        None = 0,
        Slower = 100,
        Faster = 200
    }
}
