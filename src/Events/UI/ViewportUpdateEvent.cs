using UnityEngine;

namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Raised when the viewport of the board changes.
    /// </summary>
    public class ViewportUpdateEvent : Event
    {
        /// <summary>
        /// The viewport area.
        /// </summary>
        public RectTransform RectTransform { get; set; }
    }
}
