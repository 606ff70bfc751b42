using UnityEngine;
using BRIREVAN.Events;
using Newtonsoft.Json;

namespace BRIREVAN.Commands
{
    /// <summary>
    /// Base class used for event recording/playback.
    /// </summary>
    public class CommandEvent : BRIREVAN.Events.Event
    {
        #region Properties

        /// <summary>
        /// Object that the event was raised from.
        /// </summary>
        [JsonIgnore]
        public MonoBehaviour Sender { get; set; }

        /// <summary>
        /// Has the event been executed, acted on event such as playing it. Useful for debugging 
        /// and scheduling animations only when needed.
        /// </summary>
        [JsonIgnore]
        public bool Handled { get; set; }

        /// <summary>
        /// GameObject id. Identifies the GameObject a CommandEvent is raised from. Can be used
        /// to restore GameObject associations on playback, but not random replayback.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// CommandPlayer replay validation filter attributes.
        /// </summary>
        public CommandPlayerFlags Flags { get; set; }

        /// <summary>
        /// mSeconds. A Duration of 0 (zero) means Instantaneous.
        /// </summary>
        public float Duration { get; set; }

        #endregion
        /// <summary>
        /// Overload a ToString for use with any GUI/text components.
        /// </summary>
        /// <returns><see cref="System.String"/></returns>
        public override string ToString()
        {
            // Id is only printed when it is set.
            if (Id != null)
            {
                return string.Format("{0}, Id {1}, Sender {2}, Handled {3}, Flags {4}", base.ToString(), Id, Sender, Handled, Flags);
            }

            return string.Format("{0}, Sender {1}, Handled {2}, Flags {3}", base.ToString(), Sender, Handled, Flags);
        }
    }
}
