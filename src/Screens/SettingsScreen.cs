/*
 * General settings screen. On enable, it rebuilds the language dropdown and sets every toggle from
 * Game.ApplicationSettings. The supportedLanguages list runs parallel to the dropdown options, so
 * dropdown index i means supportedLanguages[i]. Each toggle handler compares the toggle with the
 * stored setting and writes and saves only on a difference. Setting toggles in OnEnable can
 * therefore fire these handlers without causing redundant saves.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using BRIREVAN.Extensions;
using BRIREVAN.Localization;
using BRIREVAN.UI;

namespace BRIREVAN.Screens
{
	public class SettingsScreen : Screen
	{
		public TMP_Dropdown dropdownLanguage;
		public Toggle checkboxShowBackgroundAnimations;
		public Toggle checkboxShowScore;
		public Toggle checkboxShowTips;
		public Toggle checkboxAllowAnonymousUsageStats;
		public Toggle checkboxSocialPlatformLogin;
		public Toggle checkboxRunInBackground;

		/// <summary>
		/// Dropdown index of the active language. It stays 0 when the active language has no
		/// localized name.
		/// </summary>
		private int languageIndex;
		protected List<LanguageCode> supportedLanguages = new List<LanguageCode>();

		protected override void OnEnable()
		{
			base.OnEnable();

			languageIndex = 0;
			supportedLanguages.Clear();
			dropdownLanguage.options.Clear();
			var index = 0;
			// Only enum codes whose localized name exists are offered. For codes A, B, C where B
			// has no text, the options are A and C; if C is active, languageIndex is 1.
			foreach (LanguageCode code in (LanguageCode[])Enum.GetValues(typeof(LanguageCode)))
			{
				var key = string.Format("LanguageCode.{0}", code);
				// The false argument together with the null check makes a missing key skip the
				// code instead of adding a fallback entry.
				var localizedTextLanguage = LocalizedTextIO.Text(key, null, false);
				if (localizedTextLanguage != null)
				{
					supportedLanguages.Add(code);
					var title = string.Format("{0} [{1}]", localizedTextLanguage.Text, code);
					dropdownLanguage.options.Add(new TMP_Dropdown.OptionData(title));

					if (code == LocalizationManager.LanguageCode)
					{
						languageIndex = index;
					}

					// Counts only the added options, which keeps index in step with
					// supportedLanguages and the dropdown.
					index++;
				}
			}

			dropdownLanguage.value = languageIndex;
			dropdownLanguage.RefreshShownValue();

			// update labelSocialPlatformLogin based upon bit
			if (BRIREVAN.Products.Product.Instance.ProductSettings.productFlags.HasFlag(ProductFlags.Achievements))
			{
				if (Achievements.ActiveSocialPlatform == SocialPlatform.GameCenter)
				{
					TMP_Text localizedText = checkboxSocialPlatformLogin.transform.GetComponent<TMP_Text>();
					localizedText.text = LocalizedTextIO.Text(LocalizationKey.CheckboxSocialPlatformLoginGameCenter, "login to Game Center").Text;
				}
				else if (Achievements.ActiveSocialPlatform == SocialPlatform.GooglePlayGames)
				{
					TMP_Text localizedText = checkboxSocialPlatformLogin.transform.GetComponent<TMP_Text>();
					localizedText.text = LocalizedTextIO.Text(LocalizationKey.CheckboxSocialPlatformLoginGooglePlayGames, "login to Google Play").Text;
				}

				if (checkboxSocialPlatformLogin != null)
				{
					checkboxSocialPlatformLogin.isOn = Game.AutoAuthenticate;
				}
			}

			checkboxShowBackgroundAnimations.isOn = Game.ApplicationSettings.ShowBackgroundAnimations;
			checkboxShowScore.isOn = Game.ApplicationSettings.ShowScore; 
			checkboxShowTips.isOn = Game.ApplicationSettings.ShowTips;
			// The toggle means "allow", while the stored flag means "disabled", so the value is
			// inverted.
			checkboxAllowAnonymousUsageStats.isOn = !Game.ApplicationSettings.AnalyticsDisabled;
			checkboxRunInBackground.isOn = Game.ApplicationSettings.RunInBackground;
		}

		public void ResetTips()
		{
			// Removing the viewed-tips record and then raising a reset event lets tips that were
			// already shown appear again.
			Settings.Remove(SettingsKey.ViewedTips);
			Events.Raise(new Tips.TipResetCommandEvent(){ Handled = true});
		}

		public void OnSocialPlatformLogin()
		{
			if (Game.ApplicationSettings.AutoAuthenticate != checkboxSocialPlatformLogin.isOn)
			{
				Game.AutoAuthenticate = checkboxSocialPlatformLogin.isOn;
				Game.SaveSettings();
			}
		}

		public void OnShowBackgroundAnimations()
		{
			if (Game.ApplicationSettings.ShowBackgroundAnimations != checkboxShowBackgroundAnimations.isOn)
			{
				Game.ShowBackgroundAnimations = checkboxShowBackgroundAnimations.isOn;
				Game.SaveSettings();
			}
		}

		public void OnShowScore()
		{
			if (Game.ApplicationSettings.ShowScore != checkboxShowScore.isOn)
			{
				Game.ShowScore = checkboxShowScore.isOn;
				Game.SaveSettings();
			}
		}

		public void OnShowTips()
		{
			if (Game.ApplicationSettings.ShowTips != checkboxShowTips.isOn)
			{
				Game.ShowTips = checkboxShowTips.isOn;
				Game.SaveSettings();
			}
		}

		public void OnAllowAnonymousUsageStats()
		{
			// The toggle is negated before comparing: a toggle that is on must match
			// AnalyticsDisabled being false.
			if (Game.ApplicationSettings.AnalyticsDisabled != !checkboxAllowAnonymousUsageStats.isOn)
			{
				Game.AnalyticsDisabled = !checkboxAllowAnonymousUsageStats.isOn;
				Game.SaveSettings();
			}
		}

		public void OnRunInBackground()
		{
			if (Game.ApplicationSettings.RunInBackground != checkboxRunInBackground.isOn)
			{
				Game.RunInBackground = checkboxRunInBackground.isOn;
				Game.SaveSettings();
			}
		}

		public void OnLanguage(TMP_Dropdown sender)
		{
			// The dropdown index is mapped through supportedLanguages. This handler changes only
			// the live language and calls no settings save.
			if (sender.value != languageIndex)
			{
				languageIndex = sender.value;
				LocalizationManager.LanguageCode = supportedLanguages[languageIndex];
			}
		}
	}
}
