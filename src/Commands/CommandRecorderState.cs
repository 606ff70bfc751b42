namespace BRIREVAN.Commands
{
    /// <summary>
    /// Defines states of a command recorder.
    /// </summary>
    public enum CommandRecorderState
    {
        /// <summary>
        /// Disabled is zero, so a default-initialized recorder state reads as Disabled.
        /// </summary>
        Disabled = 0,
        Record = 100
    }
}
