using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using BRIREVAN.Localization;
using BRIREVAN.Products;

namespace BRIREVAN.Tips
{
	/// <summary>
	/// Reads tips from the localized "Tips" files of the Base and the product folder (a json array
	/// of Tip), in the current language with English as fallback, and keeps them until Reset or a
	/// change of language.
	/// </summary>
	public static class TipIO
	{
		const string filename = "Tips";

		static List<Tip> tips;
		static LanguageCode tipsLanguage;

		public static void Reset()
		{
			tips = null;
		}

		/// <summary>
		/// Tips of a kind (None: of every kind), in file order; with a levelId only those of that
		/// level. Never null.
		/// </summary>
		public static List<Tip> Load(TipKind kind, string levelId = null)
		{
			if (tips == null || tipsLanguage != LocalizationManager.LanguageCode)
			{
				tipsLanguage = LocalizationManager.LanguageCode;
				tips = new List<Tip>();
				LoadFolder("Base");
				LoadFolder(Product.ProductCode.ToString());
			}

			return tips.FindAll(t => (kind == TipKind.None || t.Kind == kind) && (levelId == null || t.LevelId == levelId));
		}

		static void LoadFolder(string folder)
		{
			string json = LocalizedTextIO.LoadRaw(filename, folder);
			if (string.IsNullOrEmpty(json))
			{
				return;
			}

			try
			{
				List<Tip> loaded = JsonConvert.DeserializeObject<List<Tip>>(json);
				// Test mode shows where each text comes from, as LocalizedTextIO does.
				if (LocalizationManager.LocalizationTestMode)
				{
					loaded.ForEach(t => t.Text = string.Format("[{0}/{1}:{2}]", folder, filename, t.Id));
				}
				tips.AddRange(loaded);
			}
			catch (Exception ex)
			{
				Log.Error(string.Format("TipIO.Load() of {0}/{1} failed: {2}", folder, filename, ex.Message));
			}
		}
	}
}
