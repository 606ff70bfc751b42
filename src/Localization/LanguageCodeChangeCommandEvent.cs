using BRIREVAN.Commands;
using BRIREVAN.Events;

namespace BRIREVAN.Localization
{
    /// <summary>
    /// Informs the game that the user has picked a new LanguageCode.
    /// </summary>
    public class LanguageCodeChangeCommandEvent : CommandEvent
    {
        #region Fields
        /// <summary>
        /// The desired game LanguageCode.
        /// </summary>
        /// <value>The LanguageCode.</value>
        public LanguageCode LanguageCode { get; set; }
        #endregion

        /// <summary>
        /// Adds the chosen language to the base event text for logging.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}, LanguageCode {1}", base.ToString(), LanguageCode);
        }
    }

}
