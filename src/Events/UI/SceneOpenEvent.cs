namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Raised when a scene has opened.
    /// </summary>
    public class SceneOpenEvent : Event
    {
        public BRIREVAN.UI.Scene Scene { get; set; }
    }
}
