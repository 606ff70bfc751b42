namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Raised when a screen has opened.
    /// </summary>
    public class ScreenOpenEvent : Event
    {
        public BRIREVAN.UI.Screen Screen { get; set; }
    }
}
