using BRIREVAN.Commands;

namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Raised after the screen was captured.
    /// </summary>
    public class ScreenCaptureAfterEvent : CommandEvent
    {
        public string Filename { get; set; }
    }
}
