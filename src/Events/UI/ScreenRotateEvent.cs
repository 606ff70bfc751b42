using UnityEngine;

namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Raised when the orientation of the screen changes.
    /// </summary>
    public class ScreenRotateEvent : Event
    {
        public ScreenOrientation ScreenOrientation { get; set; }
    }
}
