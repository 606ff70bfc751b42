/*
 * "More" screen that opens external pages. On enable, it destroys every object in
 * hiddenOnBrandingEnabled.
 */
using System;
using System.Collections.Generic;
using BRIREVAN.UI;
using UnityEngine;

namespace BRIREVAN.Screens
{
	public class MoreScreen : BRIREVAN.UI.Screen
	{
		public List<GameObject> hiddenOnBrandingEnabled;

		protected override void OnEnable()
		{
			base.OnEnable();

			// hide on branding 
			foreach (var go in hiddenOnBrandingEnabled)
			{
				// DestroyImmediate removes the object at once instead of at the end of the frame,
				// so it is gone before the screen draws.
				UnityEngine.Object.DestroyImmediate(go);
			}
		}

		public void OnBRIREVANGames()
		{
			Application.OpenURL("http://studio.example/games/");
		}

		public void OnFAQ()
		{
			// The FAQ address comes from the product settings, not from this class.
			Application.OpenURL(BRIREVAN.Products.Product.Instance.ProductSettings.urlFAQ);
		}

		public void OnFourtexZen()
		{
			Application.OpenURL("http://studio.example/zen/");
		}
	}
}
