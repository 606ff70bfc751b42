using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Extensions;
using Newtonsoft.Json;

namespace BRIREVAN.Commands
{
    /// <summary>
    /// Steps the command player through a single command.
    /// </summary>
    public class CommandPlayerStepEvent : CommandEvent
    {
        #region Accessors

        public CommandEvent CommandEvent { get; set; }

        #endregion

        /// <summary>
        /// Overload a ToString for use with any GUI/text components.
        /// </summary>
        /// <returns><see cref="System.String"/></returns>
        public override string ToString()
        {
            return string.Format("{0}, CommandEvent {1}", base.ToString(), CommandEvent);
        }
    }
}
