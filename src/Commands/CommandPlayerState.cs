namespace BRIREVAN.Commands
{
    /// <summary>
    /// Defines states of a command player.
    /// </summary>
    public enum CommandPlayerState
    {
        /// <summary>
        /// Values are spaced apart, so new states can go between them without renumbering.
        /// </summary>
        Disabled = 000,
        Loading = 100,
        Loaded = 150,
        Ready = 200,
        Stepping = 300,
        Playing = 400,
        Paused = 450,
        Finished = 500,
        Unloaded = 600
    }
}
