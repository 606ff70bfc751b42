using System.Collections.Generic;
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using BRIREVAN.Extensions;

namespace BRIREVAN.Analytics
{
	/// <summary>
	/// Analytics for menu events.
	/// </summary>
	public class MenuEventsAnalytics : AnalyticsHandler
	{
		/// <summary>
		/// Ignored screen ids.
		/// </summary>
		/// <remarks>Changing screen id to any of this value won't  
		/// trigger analytics collection</remarks>
		public List<ScreenId> IgnoredScreenIds;


		/// <summary>
		/// Enable this component.
		/// </summary>
		protected override void OnEnable()
		{
			base.OnEnable();

			// add some screens that will be ignored by default
			if (IgnoredScreenIds.Contains(ScreenId.ModalWait) == false)
			{
				// ModalWait is always ignored, even if left out in the inspector. The Contains
				// check stops repeated enables from adding duplicates. IgnoredScreenIds must be
				// non-null here.
				IgnoredScreenIds.Add(ScreenId.ModalWait);
			}
		}


		/// <summary>
		/// Subscribe event listeners.
		/// </summary>
		public override void SubscribeEvents()
		{
			this.Events.AddListener<MenuOpenEvent>(OnMenuOpen);
		}


		/// <summary>
		/// Unsubscribe event listeners.
		/// </summary>
		public override void UnsubscribeEvents()
		{
			this.Events.RemoveListener<MenuOpenEvent>(OnMenuOpen);
		}


		/// <summary>
		/// Raises the 'MenuOpen' event.
		/// </summary>
		/// <param name="e">Event instance.</param>
		protected virtual void OnMenuOpen(MenuOpenEvent e)
		{
			// Every MenuOpenEvent counts, including the StandbyAd screen raised by UnityAdManager.
			SendScreenChange(e.ScreenId);
		}


		/// <summary>
		/// Analytics for screen id change.
		/// </summary>
		/// <param name="id">Screen id.</param>
		protected virtual void SendScreenChange(ScreenId id)
		{
			// verify if we do not track this screen
			if (IgnoredScreenIds.Contains(id))
			{
				return;
			}

			// check the screen id
			switch (id)
			{
				// track 'Game' screen with the current level data
				case ScreenId.Game:
					// The Game screen uses the same "Id: Caption" name as GameEventsAnalytics for
					// live play. It never gets the Playback prefix.
					Analytics.SendAppScreenHit($"{Game.Campaign.Level.Id}: {Game.Campaign.Level.Caption}");
					break;

				// for all other screen track
				default:
					Analytics.SendAppScreenHit(id.ToString());
					break;
			}
		}
	}
}
