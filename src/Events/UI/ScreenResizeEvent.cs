namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Raised when the size of the screen changes.
    /// </summary>
    public class ScreenResizeEvent : Event
    {
        public int ScreenWidth { get; set; }

        public int ScreenHeight { get; set; }
    }
}
