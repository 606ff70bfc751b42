namespace BRIREVAN.Commands
{
    /// <summary>
    /// Defines states of the idle demo.
    /// </summary>
    public enum CommandPlayerDemoState
    {
        /// <summary>
        /// Disabled is zero, so a new demo starts disabled.
        /// </summary>
        Disabled = 0,
        Waiting = 100,
        Loading = 200,
        Playing = 300
    }
}
