/*
 * Store screen whose enable step runs only the base screen setup. Its button handlers receive the
 * pressed button.
 */
using UnityEngine.UI;
using BRIREVAN.UI;

namespace BRIREVAN.Screens
{
	public class StoreScreen : Screen
	{
		protected override void OnEnable()
		{
			base.OnEnable();
		}

		public void OnRemoveAds(Button sender)
		{
		}

		public void OnRestorePurchases(Button sender)
		{
		}
	}
}
