using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Extensions;

namespace BRIREVAN.Commands
{
    /// <summary>
    /// Force is set by every quit path before unloading.
    /// </summary>
    public class CommandPlayerStopEvent : CommandEvent
    {
        #region Accessors

        /// <summary>
        /// Stop the controller with prejudice, do not do any other follow-up work
        /// </summary>
        public bool Force { get; set; }

        #endregion

        /// <summary>
        /// Overload a ToString for use with any GUI/text components.
        /// </summary>
        /// <returns><see cref="System.String"/></returns>
        public override string ToString()
        {
            return string.Format("{0}, Force {1}", base.ToString(), Force);
        }
    }
}
