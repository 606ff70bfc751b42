namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Shows a bark text in the HUD.
    /// </summary>
    public class HudBarkEvent : Event
    {
        public string BarkText { get; set; }
    }
}
