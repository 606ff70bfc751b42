namespace BRIREVAN.Players
{
    /// <summary>
    /// Defines who controls a player.
    /// </summary>
    public enum PlayerKind
    {
        /// <summary>
        /// The seat is not taken.
        /// </summary>
        None,
        Local,
        Remote,
        AI,
        /// <summary>
        /// Takes part in the game but never gets a turn.
        /// </summary>
        NPC
    }
}
