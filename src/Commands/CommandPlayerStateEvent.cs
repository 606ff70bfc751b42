using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Extensions;

namespace BRIREVAN.Commands
{
    /// <summary>
    /// Not necesarily a warning that requires ACTION, an observable event for UI and other game logic notifications.
    /// </summary>
    public class CommandPlayerStateEvent : CommandEvent
    {
        #region Accessors

        public CommandPlayerState State { get; set; }

        #endregion

        /// <summary>
        /// The sender is required. Listeners check it to find the CommandPlayer.
        /// </summary>
        public CommandPlayerStateEvent(MonoBehaviour sender)
        {
            Sender = sender;
        }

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
