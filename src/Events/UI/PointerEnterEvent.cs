using BRIREVAN.Commands;

namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Raised when the pointer enters a UI element.
    /// </summary>
    public class PointerEnterEvent : CommandEvent
    {
        public string Hint { get; set; }
    }
}
