namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Asks the menu to go back.
    /// </summary>
    public class MenuBackEvent : Event
    {
        /// <summary>
        /// The screen it is raised from.
        /// </summary>
        public ScreenId ScreenId { get; set; }
    }
}
