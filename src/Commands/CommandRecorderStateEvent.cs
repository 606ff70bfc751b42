using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Extensions;

namespace BRIREVAN.Commands
{
    /// <summary>
    /// Not necesarily a warning that requires ACTION, an observable event for UI and other game logic notifications.
    /// </summary>
    public class CommandRecorderStateEvent : CommandEvent
    {
        #region Accessors

        /// <summary>
        /// Disabled also means recording failed to start.
        /// </summary>
        public CommandRecorderState State { get; set; }

        #endregion

        /// <summary>
        /// Overload a ToString for use with any GUI/text components.
        /// </summary>
        /// <returns><see cref="System.String"/></returns>
        public override string ToString()
        {
            return string.Format("{0}, State {1}", base.ToString(), State);
        }
    }
}
