using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Extensions;

namespace BRIREVAN.Commands
{
    /// <summary>
    /// Request to save the current recording 
    /// </summary>
    public class CommandRecorderSaveEvent : CommandEvent
    {
        #region Accessors

        /// <summary>
        /// Filename to save to, default uses CommandRecorder.Filename.
        /// </summary>
        public string Filename { get; set; }

        /// <summary>
        /// Recorded data, provided when saving without a filename.
        /// </summary>
        public string Data { get; set; }

        #endregion

        /// <summary>
        /// Overload a ToString for use with any GUI/text components.
        /// </summary>
        /// <returns><see cref="System.String"/></returns>
        public override string ToString()
        {
            // Only the first 20 characters of Data are shown, so a whole recording never fills the
            // log.
            string result = string.IsNullOrEmpty(Data) ? string.Empty : Data.Truncate(20);
            return string.Format("{0}, Filename {1}, Data {2}", base.ToString(), Filename, result);
        }
    }
}
