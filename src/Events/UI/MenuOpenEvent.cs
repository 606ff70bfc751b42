using System.Collections.Generic;
using BRIREVAN.Commands;

namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Asks the menu to open a screen.
    /// </summary>
    public class MenuOpenEvent : CommandEvent
    {
        public ScreenId ScreenId { get; set; }

        /// <summary>
        /// Parameters for the screen, or null.
        /// </summary>
        public Dictionary<string, string> Parameters { get; set; }
    }
}
