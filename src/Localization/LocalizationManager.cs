/*
 * Holds the game's current language in a static LocalizationSettings. The static constructor fills
 * it from the saved Language setting, else from Base/Localization/language.txt under the app
 * assets, else from the OS language. Changing LanguageCode calls LocalizedTextIO.Reset, raises a
 * handled LanguageCodeChangeCommandEvent and saves the settings as JSON. Toggling test mode resets
 * both text and tips and raises the same event, but saves nothing.
 */
using UnityEngine;
using System;
using System.IO;

using BRIREVAN.Events;

using Newtonsoft.Json;

namespace BRIREVAN.Localization
{
    /// <summary>
    /// LocalizationManager.
    /// </summary>
    public static class LocalizationManager
    {
        #region Fields
        /// <summary>
        /// Public and replaceable, and the getter reads through it, so assigning a new instance
        /// changes the current language without raising the event or saving.
        /// </summary>
        public static LocalizationSettings LocalizationSettings;
        #endregion
        #region Constants
        private static bool localizationTestMode;

        public static readonly LanguageCode DefaultLanguage = LanguageCode.EN;
        #endregion

        #region Constructors and Destructors
        static LocalizationManager()
        {
            LocalizationSettings = new LocalizationSettings();

            localizationTestMode = false;

            try
            {
                string language = Settings.GetString(SettingsKey.Language);
                if (!string.IsNullOrEmpty(language))
                {
                    // This is the JSON that SetLanguageCode saves.
                    LocalizationSettings = JsonConvert.DeserializeObject<LocalizationSettings>(language);
                }
                else
                {
                    string path = string.Format("{0}/Base/Localization/language.txt", ApplicationHelper.AppAssets);
                    if (File.Exists(path))
                    {
                        language = File.ReadAllText(path);
                    }
                    // When neither source has text, the OS language goes through the LanguageCode
                    // setter. The settings are still the EN default at that point, so an EN result
                    // does nothing, while any other code resets text, raises the event and saves
                    // it, and the next start reads it from Settings.
                    if (!string.IsNullOrEmpty(language))
                    {
                        LocalizationSettings = JsonConvert.DeserializeObject<LocalizationSettings>(language);
                    }
                    else
                    {
                        // populate from OS instead
                        LanguageCode = AutodetectLanguageCode();
                    }
                }

            }
            catch (Exception ex)
            {
                // A failure keeps whatever settings were assigned so far, which is the EN default
                // unless the failure came after a value was set.
                Log.Error(string.Format("LocalizationManager() failed to load LanguageSettings {0}", ex));
            }
        }
        #endregion
        #region Properties
        public static bool LocalizationTestMode { get { return GetLocalizationTestMode(); } set { SetLocalizationTestMode(value); } }
        public static LanguageCode LanguageCode { get { return GetLanguageCode(); } set { SetLanguageCode(value); } }
        #endregion

        #region LanguageCode IHaveState
        private static LanguageCode GetLanguageCode()
        {
            return LocalizationSettings.LanguageCode;
        }

        private static void SetLanguageCode(LanguageCode value)
        {
            // Assigning the current code does nothing: no reset, no event and no save.
            if (value != LocalizationSettings.LanguageCode)
            {
                LocalizationSettings.LanguageCode = value;

                LocalizedTextIO.Reset();

                // The event is raised before saving, so listeners see the new code even if saving
                // then fails.
                EventManager.Instance.Raise(new LanguageCodeChangeCommandEvent() { Handled = true, LanguageCode = value });
                // NOTE: we save the current LanguageCode into the settings for persistence
                try
                {
                    string serializedLanguageSettings = JsonConvert.SerializeObject(LocalizationSettings);
                    Settings.SetString(SettingsKey.Language, serializedLanguageSettings);
                    Settings.Save();
                }
                catch (Exception ex)
                {
                    // A failed save is only logged, and the in-memory change stays.
                    Log.Error(string.Format("LocalizationManager.SetLanguageCode(value: {0}) failed to save LanguageSettings {1}", value, ex));
                }
            }
        }

        private static bool GetLocalizationTestMode()
        {
            return localizationTestMode;
        }
        /// <summary>
        /// Unlike the language setter, this runs on every assignment, even with an unchanged value,
        /// and persists nothing.
        /// </summary>
        private static void SetLocalizationTestMode(bool value)
        {
            localizationTestMode = value;
            LocalizedTextIO.Reset();
            Tips.TipIO.Reset();

            EventManager.Instance.Raise(new LanguageCodeChangeCommandEvent() { Handled = true, LanguageCode = LanguageCode });
        }
        #endregion

        #region OS LanguageCode Autodetection
        /// <summary>
        /// Unmapped languages come back as N and become EN, and Portuguese becomes PT_BR; for
        /// example, SystemLanguage.Chinese gives ZH unchanged.
        /// </summary>
        private static LanguageCode AutodetectLanguageCode()
        {
            LanguageCode autoLanguageCode = LanguageNameToCode(Application.systemLanguage);
            switch (autoLanguageCode)
            {
                case LanguageCode.N:
                    // default language
                    return LanguageCode.EN;
                case LanguageCode.PT:
                    // default language
                    return LanguageCode.PT_BR;
                default:
                    return autoLanguageCode;
            }
        }
        /// <summary>
        /// Any SystemLanguage not listed here, and Unknown, maps to N.
        /// </summary>
        public static LanguageCode LanguageNameToCode(SystemLanguage name)
        {
            switch (name)
            {
                case SystemLanguage.Afrikaans: return LanguageCode.AF;
                case SystemLanguage.Arabic: return LanguageCode.AR;
                case SystemLanguage.Basque: return LanguageCode.BA;
                case SystemLanguage.Belarusian: return LanguageCode.BE;
                case SystemLanguage.Bulgarian: return LanguageCode.BG;
                case SystemLanguage.Catalan: return LanguageCode.CA;
                case SystemLanguage.Chinese: return LanguageCode.ZH;
                case SystemLanguage.Czech: return LanguageCode.CS;
                case SystemLanguage.Danish: return LanguageCode.DA;
                case SystemLanguage.Dutch: return LanguageCode.NL;
                case SystemLanguage.English: return LanguageCode.EN;
                case SystemLanguage.Estonian: return LanguageCode.ET;
                case SystemLanguage.Faroese: return LanguageCode.FA;
                case SystemLanguage.Finnish: return LanguageCode.FI;
                case SystemLanguage.French: return LanguageCode.FR;
                case SystemLanguage.German: return LanguageCode.DE;
                case SystemLanguage.Greek: return LanguageCode.EL;
                case SystemLanguage.Hebrew: return LanguageCode.HE;
                case SystemLanguage.Hungarian: return LanguageCode.HU;
                case SystemLanguage.Icelandic: return LanguageCode.IS;
                case SystemLanguage.Indonesian: return LanguageCode.ID;
                case SystemLanguage.Italian: return LanguageCode.IT;
                case SystemLanguage.Japanese: return LanguageCode.JA;
                case SystemLanguage.Korean: return LanguageCode.KO;
                case SystemLanguage.Latvian: return LanguageCode.LA;
                case SystemLanguage.Lithuanian: return LanguageCode.LT;
                case SystemLanguage.Norwegian: return LanguageCode.NO;
                case SystemLanguage.Polish: return LanguageCode.PL;
                case SystemLanguage.Portuguese: return LanguageCode.PT;
                case SystemLanguage.Romanian: return LanguageCode.RO;
                case SystemLanguage.Russian: return LanguageCode.RU;
                case SystemLanguage.SerboCroatian: return LanguageCode.SH;
                case SystemLanguage.Slovak: return LanguageCode.SK;
                case SystemLanguage.Slovenian: return LanguageCode.SL;
                case SystemLanguage.Spanish: return LanguageCode.ES;
                case SystemLanguage.Swedish: return LanguageCode.SW;
                case SystemLanguage.Thai: return LanguageCode.TH;
                case SystemLanguage.Turkish: return LanguageCode.TR;
                case SystemLanguage.Ukrainian: return LanguageCode.UK;
                case SystemLanguage.Vietnamese: return LanguageCode.VI;
                case SystemLanguage.Unknown: return LanguageCode.N;
                default: return LanguageCode.N;
            }
        }
        #endregion
    }
}
