/*
 * Formats the about text each time the screen is enabled: the localized team name fills the text's
 * {0} placeholder, then a fixed web address is removed from the result.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BRIREVAN.UI;
using BRIREVAN.Localization;
using BRIREVAN.Products;


namespace BRIREVAN.Screens
{
	public class AboutScreen : BRIREVAN.UI.Screen
	{

		public Text textMain;

		protected override void OnEnable ()
		{
			base.OnEnable ();
			Localize ();
			if (textMain != null)
				textMain.text = System.Text.RegularExpressions.Regex.Replace (textMain.text, "http://studio.example", string.Empty );
		}

		protected virtual void Localize()
		{
			var team = LocalizedTextIO.Text ("TextTeam", "The Studio Team", true).Text;
			textMain.text = String.Format (textMain.text, team);
		}
	}
}
