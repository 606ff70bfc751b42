using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Extensions;

namespace BRIREVAN.Commands
{
    /// <summary>
    /// Used to step through timeStops one stop at a time. The button controller disables the
    /// direction that is already at its limit.
    /// </summary>
    public class CommandPlayerPlaybackSpeedEvent : CommandEvent
    {
        #region Public properties

        public bool IncreaseSpeed { get; set; }
        public float TimeScale { get; set; }
        public bool Override { get; set; }

        #endregion

        /// <summary>
        /// Overload a ToString summary useful for text descriptions, ui elements.
        /// </summary>
        /// <returns><see cref="System.String"/></returns>
        public override string ToString()
        {
            // IncreaseSpeed is left out of the summary.
            return string.Format("{0}, TimeScale {1}, Override {2}", base.ToString(), TimeScale, Override);
        }
    }
}
