/*
 * Serializable holder for the chosen language that LocalizationManager saves and loads as JSON.
 * New instances, and ones read from JSON lacking the property, start as EN.
 */
using System;
using System.ComponentModel;

namespace BRIREVAN.Localization
{
    [Serializable()]
    public class LocalizationSettings
    {
        #region Properties
        [DefaultValue(LanguageCode.EN)]
        public LanguageCode LanguageCode { get; set; }
        #endregion
        #region Constructors and Destructors
        public LocalizationSettings()
        {
            LanguageCode = LanguageCode.EN;
        }
        #endregion
        public override string ToString()
        {
            return string.Format("{0}, LanguageCode {1}", base.ToString(), LanguageCode);
        }
    }
}
