using BRIREVAN.Events;
using BRIREVAN.Extensions;
using UnityEngine;

namespace BRIREVAN.Analytics
{
	/// <summary>
	/// Various use of Google Analytics
	/// </summary>
	public class AnalyticsManager : EventHandler
	{
		/// <summary>
		/// Singleton.
		/// </summary>
		private static AnalyticsManager instance;


		/// <summary>
		/// Gets or sets the control flags.
		/// </summary>
		/// <value>The control flags.</value>
		public AnalyticsControlFlags ControlFlags { get; set; }


		/// <summary>
		/// Gets the analytics sent.
		/// </summary>
		/// <value>The analytics sent.</value>
		public int AnalyticsSent
		{
			get
			{
				return analyticsSent;
			}
		}


		/// <summary>
		/// Gets the analytics cached.
		/// </summary>
		/// <value>The analytics cached.</value>
		public int AnalyticsCached
		{
			get
			{
				return analyticsCached;
			}
		}


		/// <summary>
		/// Counting total analytics hits sent.
		/// </summary>
		private int analyticsSent;


		/// <summary>
		/// Counting total analytics hits cached.
		/// </summary>
		private int analyticsCached;


		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start()
		{
		}


		/// <summary>
		/// Subscribe event listeners.
		/// </summary>
		public override void SubscribeEvents()
		{
			// This is a static event, so it must be removed in UnsubscribeEvents. Otherwise it
			// keeps calling this component after it is gone.
			GoogleUniversalAnalytics.OnRequestSend += OnGoogleAnalyticsRequestSend;
			this.Events.AddListener<BoardAutoplayerPlayEvent>(OnBoardAutoplayerPlay);
			this.Events.AddListener<BoardAutoplayerStopEvent>(OnBoardAutoplayerStop);
			this.Events.AddListener<Commands.CommandPlayerStateEvent>(OnCommandPlayerState);
		}


		/// <summary>
		/// Unsubscribe to all registered events.
		/// </summary>
		public override void UnsubscribeEvents()
		{
			GoogleUniversalAnalytics.OnRequestSend -= OnGoogleAnalyticsRequestSend;
			this.Events.RemoveListener<BoardAutoplayerPlayEvent>(OnBoardAutoplayerPlay);
			this.Events.RemoveListener<BoardAutoplayerStopEvent>(OnBoardAutoplayerStop);
			this.Events.RemoveListener<Commands.CommandPlayerStateEvent>(OnCommandPlayerState);
		}


		/// <summary>
		/// Called when command Player state event [Commands.CommandPlayerStateEvent].
		/// </summary>
		/// <param name="e">Event instance</param>
		private void OnCommandPlayerState(Commands.CommandPlayerStateEvent e)
		{
			// Only handled events change the flags. Disabled or Unloaded clears CommandPlayer so
			// event hits resume. Any other state sets it and suppresses them.
			if (e.Handled)
			{
				switch (e.State)
				{
					case Commands.CommandPlayerState.Disabled:
					case Commands.CommandPlayerState.Unloaded:
						this.ControlFlags = this.ControlFlags & ~AnalyticsControlFlags.CommandPlayer;
						break;
					default:
						this.ControlFlags = this.ControlFlags | AnalyticsControlFlags.CommandPlayer;
						break;
				}
			}
		}


		/// <summary>
		/// Called when event 'BoardAutoplayerPlayEvent'.
		/// </summary>
		/// <param name="e">Event instance</param>
		protected virtual void OnBoardAutoplayerPlay(BoardAutoplayerPlayEvent e)
		{
			// Autoplayer play and stop toggle the same CommandPlayer flag as the command player
			// state. Whichever event comes last decides.
			this.ControlFlags = this.ControlFlags | AnalyticsControlFlags.CommandPlayer;
		}


		/// <summary>
		/// Called when event 'BoardAutoplayerStopEvent'.
		/// </summary>
		/// <param name="e">Event instance</param>
		protected virtual void OnBoardAutoplayerStop(BoardAutoplayerStopEvent e)
		{
			this.ControlFlags = this.ControlFlags & ~AnalyticsControlFlags.CommandPlayer;
		}
		

		/// <summary>
		/// Sends the event hit.
		/// </summary>
		/// <param name="category">Category.</param>
		/// <param name="action">Action.</param>
		/// <param name="label">Label.</param>
		/// <param name="value">Value.</param>
		public void SendEventHit(AnalyticsCategory category, string action, string label, int value)
		{
			// Suppressed hits are dropped, not queued.
			if (CanSendEventHit(category, action) == false)
			{
				return;
			}

			// convert the category to string
			// invoke gua singleton
			// send event
			global::Analytics.gua.sendEventHit(category.ToString(), action, label, value);
		}


		/// <summary>
		/// Sends the event hit.
		/// </summary>
		/// <param name="category">Category.</param>
		/// <param name="action">Action.</param>
		/// <param name="label">Label.</param>
		public void SendEventHit(AnalyticsCategory category, string action, string label)
		{
			// This overload sends -1 as the value, so only the label carries data.
			if (CanSendEventHit(category, action) == false)
			{
				return;
			}

			// convert the category to string
			// invoke gua singleton
			// send event
			global::Analytics.gua.sendEventHit(category.ToString(), action, label, -1);
		}


		/// <summary>
		/// Sends the app screen hit.
		/// </summary>
		/// <param name="screenName">Name of screen.</param>
		public void SendAppScreenHit(string screenName)
		{
			// Screen hits skip CanSendEventHit, so they go out even while CommandPlayer is set.
			// Playback is marked by the screen name instead.
			global::Analytics.gua.sendAppScreenHit(screenName);
		}


		/// <summary>
		/// Determines whether this instance can send event hit the specified category action.
		/// </summary>
		/// <returns><c>true</c> if this instance can send event hit the specified category action; otherwise, <c>false</c>.</returns>
		/// <param name="category">Category.</param>
		/// <param name="action">Action.</param>
		public bool CanSendEventHit(AnalyticsCategory category, string action)
		{
			// suspend send analytics?
			if (this.ControlFlags.HasFlag(AnalyticsControlFlags.CommandPlayer))
			{
				// Only the CommandPlayer flag decides. Category and action never change the
				// result.
				return false;
			}

			return true;
		}


		/// <summary>
		/// Raises the google analytics request send event.
		/// </summary>
		/// <param name="request">Request.</param>
		/// <param name="requestType">Request type.</param>
		private void OnGoogleAnalyticsRequestSend(string request, GoogleUniversalAnalytics.GoogleAnalyticsRequestType requestType)
		{
			switch (requestType)
			{
				// normal request
				case GoogleUniversalAnalytics.GoogleAnalyticsRequestType.ANALYTICS_REQUEST_NORMAL:
					// Only normal requests count as sent. All three known types refresh
					// analyticsCached from the offline cache's remaining entries. Other types
					// change neither counter.
					analyticsSent++;
					analyticsCached = global::Analytics.gua.remainingEntriesInOfflineCache;
					break;

				// offline cached request
				case GoogleUniversalAnalytics.GoogleAnalyticsRequestType.ANALYTICS_REQUEST_OFFLINE_CACHE:
					analyticsCached = global::Analytics.gua.remainingEntriesInOfflineCache;
					break;

				// debug request, not accounted as sent
				case GoogleUniversalAnalytics.GoogleAnalyticsRequestType.ANAYLTICS_REQUEST_DEBUG_VALIDATIOR:
					analyticsCached = global::Analytics.gua.remainingEntriesInOfflineCache;
					break;
			}
		}


		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static AnalyticsManager Instance
		{
			get
			{
				if (instance == null)
				{
					// This lookup is cached until OnDestroy clears it. While no manager exists, it
					// searches again and warns on every access.
					instance = (AnalyticsManager)FindObjectOfType(typeof(AnalyticsManager));

					// is it present?
					if (instance == null)
					{
						Log.Warning($"AnalyticsManager.Instance.get object not found, is it attached to the scene?");
					}
				}

				return instance;
			}
		}


		/// <summary>
		/// Dispose of this singleton instance.
		/// </summary>
		protected virtual void OnDestroy()
		{
			// Clearing the cache lets the next access find a manager in a newly loaded scene.
			instance = null;
		}
	}
}
