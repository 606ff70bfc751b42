using System.Collections;
using UnityEngine;
using DG.Tweening;
using BRIREVAN.Events;
using BRIREVAN.Events.Ads;
using BRIREVAN.Events.UI;
using BRIREVAN.UI;
using BRIREVAN.Extensions;

namespace BRIREVAN.Ads
{
	/// <summary>
	/// Manages all Unity ads.
	/// </summary>
	public class UnityAdManager : EventHandler
	{
		/// <summary>
		/// Unity Ad Game ID (android)
		/// </summary>
		[Header("https://unityads.unity3d.com/")]
		public string gameIdAndroid = string.Empty;

		/// <summary>
		/// Unity Ad Game ID (ios)
		/// </summary>
		public string gameIdIOS = string.Empty;

		/// <summary>
		/// Present test ads to user (mobile only)
		/// </summary>
		[Header("Testing requires mobile build type")]
		public bool testMode = true;


		/// <summary>
		/// Gets the game id for the current platform.
		/// </summary>
		/// <value>The game identifier.</value>
		public string GameId
		{
			get { return GetGameId(); }
		}


		/// <summary>
		/// Is supported current platform?
		/// </summary>
		/// <value><c>true</c> if platform supported; otherwise, <c>false</c>.</value>
		public bool IsSupportedPlatform
		{
			get { return GetIsSupportedPlatform(); }
		}


		/// <summary>
		/// Gets a value indicating whether Unity Ad system is ready.
		/// </summary>
		/// <value><c>true</c> if is ready; otherwise, <c>false</c>.</value>
		public bool IsReady
		{
			get { return GetIsReady(); }
		}


		/// <summary>
		/// Start this instance.
		/// </summary>
		protected virtual void Start()
		{
			// platform must support ads
			if (IsSupportedPlatform)
			{
				// initialize ad units
				StartCoroutine(InitializeUnityAds());
			}
			else if (testMode)
			{
				// tell designer that ads are not supported
				Log.Warning($"UnityAdManager.Start() Unity Ads are not supported under the current build platform. Toggle off UnityAdManager.testMode to get rid of this warning.");
			}
		}


		/// <summary>
		/// Subscribe event listeners.
		/// </summary>
		public override void SubscribeEvents()
		{
			// This component also listens to the finished event it raises itself. So its own
			// NoNetwork and NotReady results reach OnUnityAdShowFinished too.
			this.Events.AddListener<UnityAdShowRequestEvent>(this.OnUnityAdShowRequest);
			this.Events.AddListener<UnityAdShowFinishedEvent>(this.OnUnityAdShowFinished);
		}


		/// <summary>
		/// Unsubscribe to all registered events.
		/// </summary>
		public override void UnsubscribeEvents()
		{
			this.Events.RemoveListener<UnityAdShowRequestEvent>(this.OnUnityAdShowRequest);
			this.Events.RemoveListener<UnityAdShowFinishedEvent>(this.OnUnityAdShowFinished);
		}


		/// <summary>
		/// Handler for the UnityAdShowRequestEvent
		/// </summary>
		private void OnUnityAdShowRequest(UnityAdShowRequestEvent e)
		{
			// make sure network is connected
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				// dispatch stand by event
				this.Events.Raise(new UnityAdShowFinishedEvent { ShowResult = AdShowResult.NoNetwork });
			}
			else if (IsReady)
			{
				ShowAd();
			}
			else
			{
				// Every request that cannot show still raises UnityAdShowFinishedEvent, so
				// listeners always get a result.
				Log.Error($"UnityAdManager.OnUnityAdShowRequest({e}) ad request but Unity Ad system is not ready");

				// dispatch stand by event
				this.Events.Raise(new UnityAdShowFinishedEvent { ShowResult = AdShowResult.NotReady });
			}
		}


		/// <summary>
		/// Handler for the UnityAdShowFinishedEvent
		/// </summary>
		private void OnUnityAdShowFinished(UnityAdShowFinishedEvent e)
		{
			// NoNetwork, NotReady and Failed open the StandbyAd screen in place of the ad. Skipped
			// and Finished need nothing here. Any other value is only logged.
			switch (e.ShowResult)
			{
				case AdShowResult.NoNetwork:
				case AdShowResult.NotReady:
				case AdShowResult.Failed:
					this.Events.Raise(new MenuOpenEvent { ScreenId = ScreenId.StandbyAd });
					break;
				case AdShowResult.Skipped:
				case AdShowResult.Finished:
					break;
				default:
					Log.Error($"UnityAdManager.OnUnityAdShowFinished({e}) unhandled AdShowResult");
					break;
			}
		}


		/// <summary>
		/// Shows an ad; not supported on this platform.
		/// </summary>
		public void ShowAd(string zone = null)
		{
			Log.Error($"UnityAdManager.ShowAd() ads are not supportted on this platform");
		}


		/// <summary>
		/// Initializes the Unity Ads.
		/// </summary>
		private IEnumerator InitializeUnityAds()
		{
			// dummy
			yield break;
		}


		private bool GetIsSupportedPlatform()
		{
			// dummy
			return false;
		}


		/// <summary>
		/// Determines whether Unity Ad system is ready.
		/// </summary>
		/// <returns><c>true</c> if this instance is ready; otherwise, <c>false</c>.</returns>
		private bool GetIsReady()
		{
			// dummy
			return false;
		}


		/// <summary>
		/// Gets the game identifier.
		/// </summary>
		/// <returns>The game identifier.</returns>
		private string GetGameId()
		{
			// dummy
			return null;
		}
	}
}
