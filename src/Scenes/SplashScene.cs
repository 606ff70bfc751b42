/*
 * Runs the splash sequence. After the base Start has announced the scene, a 30-second fallback
 * timer begins. A GameStateEvent of Started plays the logo once the engine splash screen ends,
 * holds it for up to holdDuration, stops it and requests the Start scene. The timer path stops all
 * of this scene's coroutines, including a running logo animation, before requesting the Start
 * scene itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using BRIREVAN.Animations;
using BRIREVAN.Extensions;
using BRIREVAN.Commands;
using BRIREVAN.Events;

namespace BRIREVAN.Scenes
{
	/// <summary>
	/// Splash scene. Shows splash screen (ad) and logo.
	/// </summary>
	public class SplashScene : BaseScene
	{
		/// <summary>
		/// Animations for splash scene
		/// 'Splash_BRIREVAN_Logo'.
		/// </summary>
		[Serializable]
		public class Animations
		{
			public AutoMotion.EaseType easeType;
			public float fadeInDuration = 2.0f;
			/// <summary>
			/// Passed to WaitAtMost as the logo hold time in seconds.
			/// </summary>
			public float holdDuration = 3.0f;
		}

		public Animations animations;
		public BRIREVANLogo BRIREVANLogo;
		public Image brandingImage;

		/// <summary>
		/// Auto start after 30 seconds ;-)
		/// </summary>
		/// <returns>The start.</returns>
		public override IEnumerator Start() 
		{
			// Waits for the base Start to finish, so the 30 seconds count from after the scene is
			// announced.
			yield return StartCoroutine (base.Start ());
			yield return WaitFor.Seconds (30.0f);
			StopAllCoroutines ();
			Events.Raise (new LoadSceneCommandEvent () { Handled = false, SceneName = "Start", Mode = LoadSceneMode.Single });
		}

		#region events
		/// <summary>
		/// Subscribes the events.
		/// </summary>
		public override void SubscribeEvents()
		{
			base.SubscribeEvents ();
			Events.AddListener<GameStateEvent> (OnGameState);
		}

		/// <summary>
		/// Unsubscribes the events.
		/// </summary>
		public override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents ();
			Events.RemoveListener<GameStateEvent> (OnGameState);
		}

		private void OnGameState(GameStateEvent e)
		{
			switch (e.State)
			{
			case GameState.Started:
				{
					StartCoroutine (AnimateStart ());
				}
				break;
			}
		}
		#endregion

		private IEnumerator AnimateStart()
		{
			// Polls once per frame until the engine splash screen has finished, so the logo never
			// plays over it.
			while (Application.isShowingSplashScreen)
				yield return null;
			BRIREVANLogo.Play ();
			yield return StartCoroutine (Extensions.AutoExtension.WaitAtMost (animations.holdDuration));
			BRIREVANLogo.Stop (true);
			Events.Raise (new LoadSceneCommandEvent () { Handled = false, SceneName = "Start", Mode = LoadSceneMode.Single });
		}
	}
}
