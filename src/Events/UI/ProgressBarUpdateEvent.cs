using UnityEngine;
using BRIREVAN.UI;

namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Sets the segments of a progress bar.
    /// </summary>
    public class ProgressBarUpdateEvent : Event
    {
        public MonoBehaviour Sender { get; set; }

        /// <summary>
        /// The bar to update.
        /// </summary>
        public ProgressBarId Id { get; set; }

        public int SegmentCount { get; set; }

        public int SegmentsOn { get; set; }
    }
}
