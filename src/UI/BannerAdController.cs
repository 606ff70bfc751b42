using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.UI;

namespace BRIREVAN.UI
{
	/// <summary>
	/// Banner ad visibility according to events.
	/// </summary>
	public class BannerAdController : EventHandler
	{
		/// <summary>
		/// parent container for the banner placeholders 
		/// </summary>
		public GameObject container;

		/// <summary>
		/// Initial visibility of the banner ad
		/// </summary>
		protected override void OnEnable()
		{
			base.OnEnable();
			// The banner starts hidden on every enable until a BannerAdShowEvent arrives.
			ToggleContainer(false);
		}


		/// <summary>
		/// Subscribe event listeners.
		/// </summary>
		public override void SubscribeEvents()
		{
			// show banner ad on event
			this.Events.AddListener<BannerAdShowEvent>(this.OnBannerAdShow);

			// hide banner ad on event
			this.Events.AddListener<BannerAdHideEvent>(this.OnBannerAdHide);
		}


		/// <summary>
		/// Unsubscribe to all registered events.
		/// </summary>
		public override void UnsubscribeEvents()
		{
			this.Events.RemoveListener<BannerAdShowEvent>(this.OnBannerAdShow);
			this.Events.RemoveListener<BannerAdHideEvent>(this.OnBannerAdHide);
		}


		/// <summary>
		/// Handler for the banner show event.
		/// </summary>
		private void OnBannerAdShow(BannerAdShowEvent e)
		{
			ToggleContainer(true);
		}


		/// <summary>
		/// Handler for the banner hide event.
		/// </summary>
		private void OnBannerAdHide(BannerAdHideEvent e)
		{
			ToggleContainer(false);
		}


		/// <summary>
		/// Toggles the container's visiblity.
		/// </summary>
		/// <param name="visible">If set to <c>true</c> visible.</param>
		private void ToggleContainer(bool visible)
		{
			// Make sure we have a container to operate on
			if (container == null)
			{
				// Without a container, show and hide only log an error. No banner is ever toggled.
				Log.Error($"BannerAdController.ToggleContainer() no container is assigned");
				return;
			}

			// Toggle container game objects
			container.SetActive(visible);
		}
	}
}
