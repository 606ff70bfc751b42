using BRIREVAN.Commands;

namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Raised when the pointer leaves a UI element.
    /// </summary>
    public class PointerExitEvent : CommandEvent
    {
    }
}
