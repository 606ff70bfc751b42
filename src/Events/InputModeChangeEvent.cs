namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when the input mode changes.
    /// </summary>
    public class InputModeChangeEvent : Event
    {
        public InputMode InputMode { get; set; }

        public ControllerKind ControllerKind { get; set; }
    }
}
