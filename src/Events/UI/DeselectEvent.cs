using BRIREVAN.Commands;

namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Raised when a UI element is deselected.
    /// </summary>
    public class DeselectEvent : CommandEvent
    {
    }
}
