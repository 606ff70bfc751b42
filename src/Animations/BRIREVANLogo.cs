using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using BRIREVAN.Extensions;
using BRIREVAN.Products;
using BRIREVAN.Events;

namespace BRIREVAN.Animations
{
	/// <summary>
	/// BRIREVAN logo.
	/// </summary>
	public class BRIREVANLogo : AnimationHandler
	{
		/// <summary>
		/// Use theme colors?
		/// </summary>
		public bool useThemeColors;


		/// <summary>
		/// Logo foreground.
		/// </summary>
		public Image logoFG;


		/// <summary>
		/// Logo background.
		/// </summary>
		public Image logoBG;


		/// <summary>
		/// The fg alpha.
		/// </summary>
		[Range(0, 1)]
		public float logoFGAlpha = 1f;


		/// <summary>
		/// The bg alpha.
		/// </summary>
		[Range(0, 1)]
		public float logoBGAlpha = 1f;


		/// <summary>
		/// The fade in duration.
		/// </summary>
		public float fadeInDuration = 2.0f;


		/// <summary>
		/// The ease type for fade in animation.
		/// </summary>
		public AutoMotion.EaseType easeType = AutoMotion.EaseType.OutSine;


		/// <summary>
		/// Enable this instance.
		/// </summary>
		protected override void OnEnable()
		{
			base.OnEnable();
			// Play runs on every enable, so reactivating the logo replays the fade from zero.
			// isRunning is cleared at the end of AnimateStart, even when a logo reference is
			// missing.
			Play();
		}


		/// <summary>
		/// Subscribe event listeners.
		/// </summary>
		public override void SubscribeEvents()
		{
		}


		/// <summary>
		/// Unsubscribe event listeners.
		/// </summary>
		public override void UnsubscribeEvents()
		{
		}


		/// <summary>
		/// Play the animation.
		/// </summary>
		public override void Play()
		{
			base.Play();
			StartCoroutine(AnimateStart());
		}


		/// <summary>
		/// Animates splash scene on start.
		/// </summary>
		private IEnumerator AnimateStart()
		{
			// team logo must be configured
			if (this.logoFG != null && this.logoBG != null)
			{
				// With theme colours on, the inspector alphas are replaced by the alpha of the
				// theme colours.
				if (useThemeColors)
				{
					// update colors from theme
					this.logoFG.color = Product.Instance.Theme.colors.colorBRIREVANLogoFG;
					this.logoBG.color = Product.Instance.Theme.colors.colorBRIREVANLogoBG;

					// use alphas from theme colors
					logoFGAlpha = this.logoFG.color.a;
					logoBGAlpha = this.logoBG.color.a;
				}

				// start with zero alpha
				this.logoFG.color = new Color(this.logoFG.color.r, this.logoFG.color.g, this.logoFG.color.b, 0f);
				// Alpha is zeroed before fading so FadeTo always starts from transparent.
				this.logoBG.color = new Color(this.logoBG.color.r, this.logoBG.color.g, this.logoBG.color.b, 0f);

				// fade first in
				StartCoroutine(this.logoFG.FadeTo(logoFGAlpha, this.fadeInDuration * 1.5f, this.easeType));
				// The foreground fades in parallel at 1.5x duration, and only the background's 2x
				// fade is awaited. With the default 2s, the foreground takes 3s and the background
				// 4s, so both are done after the wait.
				yield return this.StartCoroutine(this.logoBG.FadeTo(logoBGAlpha, this.fadeInDuration * 2f, this.easeType));

				// ensure we have full alpha
				this.logoFG.color = new Color(this.logoFG.color.r, this.logoFG.color.g, this.logoFG.color.b, logoFGAlpha);
				// Target alphas are set explicitly in case a fade stops short of its target.
				this.logoBG.color = new Color(this.logoBG.color.r, this.logoBG.color.g, this.logoBG.color.b, logoBGAlpha);
			}
			else
			{
				Log.Error($"SplashScene.AnimateStart() missing a logo reference");
			}

			// no more running...
			this.isRunning = false;
		}
	}
}
