using BRIREVAN.Commands;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised for an input action of the player.
    /// </summary>
    public class InputActionEvent : CommandEvent
    {
        public InputAction InputAction { get; set; }
    }
}
