using BRIREVAN.Commands;

namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Raised before the screen is captured.
    /// </summary>
    public class ScreenCaptureBeforeEvent : CommandEvent
    {
        public string Filename { get; set; }
    }
}
