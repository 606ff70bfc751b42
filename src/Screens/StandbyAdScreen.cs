/*
 * Placeholder ad screen that counts down five seconds and then reports a finished ad. Enabling
 * hides the back button, shows the notice and starts the countdown unless one is already marked as
 * running. The coroutine updates the notice every second, raises the finish event through OnDone,
 * and then swaps the notice for the back button. Disabling clears the running flag, so the next
 * opening starts a new countdown.
 */
using System.Collections;
using BRIREVAN.Events;
using BRIREVAN.Events.Ads;
using BRIREVAN.Ads;
using BRIREVAN.Localization;
using BRIREVAN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BRIREVAN.Screens
{
	public class StandbyAdScreen : BRIREVAN.UI.Screen
	{
		public Text textNotice;
		public GameObject backButton;

		private bool initialized;

		protected override void OnEnable()
		{
			base.OnEnable();

			backButton.SetActive(false);
			textNotice.gameObject.SetActive(true);

			if (!initialized)
			{
				StartCoroutine(AnimateStandbyAd());
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			initialized = false;
		}

		public virtual void OnDone()
		{
			Events.Raise(new UnityAdShowFinishedEvent() { ShowResult = AdShowResult.Finished });
		}

		/// <summary>
		/// Shows 5, 4, 3, 2, 1 with a one-second wait after each. The finish event is raised about
		/// five seconds after the screen opens.
		/// </summary>
		private IEnumerator AnimateStandbyAd()
		{
			var delay = 5;
			initialized = true;

			// The format takes the remaining seconds as {0}. The quoted text is used when no
			// localized text exists.
			var localizedTextFormat = LocalizedTextIO.Text(LocalizationKey.PleaseWaitXSeconds, "Please wait {0} seconds").Text;

			for (int i = delay; i > 0; i--)
			{
				textNotice.text = string.Format(localizedTextFormat, i);

				yield return WaitFor.Seconds(1);
			}

			// Raised before the back button is shown, so the ad result is reported before the
			// player can leave.
			OnDone();

			backButton.SetActive(true);
			textNotice.gameObject.SetActive(false);
		}
	}
}
