/*
 * Screen whose button raises an ad show request; event listeners show the ad.
 */
using BRIREVAN.UI;
using BRIREVAN.Events.Ads;
using BRIREVAN.Events;

namespace BRIREVAN.Screens
{
	public class RefillPlaysScreen : Screen
	{
		public void OnWatchAd()
		{
			EventManager.Instance.Raise(new UnityAdShowRequestEvent());
		}
	}
}
