using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using BRIREVAN.Events;
using BRIREVAN.Colors;
using BRIREVAN.Extensions;

using AutoMotion;

namespace BRIREVAN.Levels
{
	/// <summary>
	/// Star icon whose color and scale show whether a level star is earned; switching it on can
	/// play a grow-and-shrink animation.
	/// </summary>
	public class LevelStar 
        : BehaviourBase
        , IColorable
    {
        [System.Serializable]
        public class StarColors
        {
            /// <summary>
            /// Near-white, fully opaque color for a star that is not earned.
            /// </summary>
            public Color disabledColor = new Color(0.98039216f, 0.98039216f, 0.98039216f, 1.0f);
            /// <summary>
            /// Opaque gold color for an earned star.
            /// </summary>
            public Color enabledColor = new Color(1f, 0.8f, 0f, 1.0f);
        }
        #region Fields
        // NOTE: colors can set through the scene inspector
        public StarColors colors;
        public Image star;
        /// <summary>
        /// Full length of the on-animation in seconds; the scale-up and scale-down each take half
        /// of it.
        /// </summary>
        public float animationDuration = 3.0f;
        private bool on;
		#endregion
		#region Behaviour
		/// <summary>
		/// Animate is set before On so that the starting state goes through the disabled branch of
		/// SetOn and never starts a coroutine during Awake.
		/// </summary>
		protected virtual void Awake()
		{
            Animate = true;
            On = false;
		}
		#endregion
		#region Animate
		/// <summary>
		/// Handle to the running on-animation, kept so a repeated switch-on can stop it before
		/// starting a new one.
		/// </summary>
		private IEnumerator animateOn;
		/// <summary>
		/// The color fade runs for the whole duration while the scale goes to 1.8 and back in two
		/// halves. With the default 3 seconds, that is 1.5 seconds up and 1.5 seconds down.
		/// </summary>
		protected IEnumerator AnimateOn()
		{
			var scaleTo = new Vector3(1.8f, 1.8f, 1.8f);
            // Not yielded, so the color change runs in parallel with both scale steps.
            StartCoroutine(this.ColorTo(colors.enabledColor, animationDuration, EaseType.Linear));
			yield return StartCoroutine(Auto.ScaleTo(transform, scaleTo, animationDuration / 2.0f, EaseType.Linear));
			yield return StartCoroutine(Auto.ScaleTo(transform, Vector3.one, animationDuration / 2.0f, EaseType.Linear));
		}
		#endregion
		#region Presentation
		public virtual void UpdatePresentation(bool forceUpdate)
		{
		}
		#endregion
		#region IColorable
		public Color Color
		{ get { return GetColor(); } set { SetColor(value); } }
        #endregion
        #region IHaveState
		public bool On
		{ get { return GetOn(); } set { SetOn(value); } }
		protected virtual bool GetOn()
		{
			return on;
		}
		/// <summary>
		/// Switching on with Animate false sets the color at once. Switching off stops an
		/// on-animation that is still running and sets the disabled color.
		/// </summary>
		protected virtual void SetOn(bool value)
		{
            on = value;
            if (on == true)
            {
                if (Animate == true)
                {
                    // Stopping the previous run, with the scale and colour steps it started, keeps
                    // two runs from fighting over the transform when On is set true twice in a row.
                    if (animateOn != null)
                    {
                        StopAllCoroutines();
                    }
                    animateOn = AnimateOn();
                    StartCoroutine(animateOn);
                }
                else
                {
                    Color = colors.enabledColor;
                }
            }
            else
            {
                // A running on-animation is stopped, so its fade does not turn the star gold again.
                StopAllCoroutines();
                transform.localScale = Vector3.one;
                Color = colors.disabledColor;
            }
		}
		#endregion
		#region Utils
		protected Color GetColor()
		{
			return star.color;
		}
		protected void SetColor(Color value)
		{
			star.color = value;
        }
        public bool Animate { get; set; }
        #endregion
    }
}
