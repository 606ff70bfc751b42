/*
 * Carries a request to load a command recording: the file name, whether it is read from resources,
 * and whether controller initialization is skipped. ToString appends all three.
 */
using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Extensions;

namespace BRIREVAN.Commands
{
    public class CommandPlayerLoadEvent : CommandEvent
    {
        #region Public members

        public string Filename { get; set; }
        public bool LoadFromResource { get; set; }
        public bool SkipControllerInitialization { get; set; }

        #endregion

        /// <summary>
        /// Overload a ToString for use with any GUI/text components.
        /// </summary>
        /// <returns><see cref="System.String"/></returns>
        public override string ToString()
        {
            return string.Format("{0}, Filename {1}, LoadFromResource {2}, SkipControllerInitialization {3}", base.ToString(), Filename, LoadFromResource, SkipControllerInitialization);
        }
    }
}
