namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when the debug flags change.
    /// </summary>
    public class DebugFlagChangeEvent : Event
    {
        public DebugFlags Flags { get; set; }
    }
}
