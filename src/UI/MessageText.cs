using System;
using System.Collections;
using UnityEngine;

namespace BRIREVAN.UI
{
    /// <summary>
    /// A message line: shown at once (OnUpdate), or animated in, held and out (AnimateMessage).
    /// A new message or Hide ends a running animation.
    /// </summary>
    public class MessageText : BaseText
    {
        /// <summary>
        /// Durations of AnimateMessage, in seconds.
        /// </summary>
        [Serializable]
        public class AnimationConfiguration
        {
            public float fadeInDuration = 0.5f;
            public float holdDuration = 1f;
            public float fadeOutDuration = 0.5f;
        }

        public AnimationConfiguration animationConfiguration = new AnimationConfiguration();

        /// <summary>
        /// Counts the animations started or ended, so a running one sees it has been replaced.
        /// </summary>
        private int animations;
        private bool animating;
        /// <summary>
        /// Alpha of the text when the running animation started, restored when it ends.
        /// </summary>
        private float restoreAlpha;

        public string Message
        {
            get { return Text.text; }
            set { Text.text = value; }
        }

        public Color Color
        {
            get { return Text.color; }
            set { Text.color = value; }
        }

        /// <summary>
        /// Shows message at once; an empty message clears the line.
        /// </summary>
        public void OnUpdate(string message)
        {
            StopAnimation();
            Message = message;
        }

        public void Hide()
        {
            StopAnimation();
            Message = string.Empty;
        }

        /// <summary>
        /// Fades message in, holds it and fades it out, then clears the line. Run as a coroutine.
        /// </summary>
        public IEnumerator AnimateMessage(string message)
        {
            StopAnimation();
            int animation = animations;
            animating = true;
            restoreAlpha = Color.a;
            Message = message;

            yield return Fade(animation, 0f, restoreAlpha, animationConfiguration.fadeInDuration);
            if (animation == animations)
            {
                yield return new WaitForSeconds(animationConfiguration.holdDuration);
            }
            yield return Fade(animation, restoreAlpha, 0f, animationConfiguration.fadeOutDuration);

            if (animation == animations)
            {
                StopAnimation();
                Message = string.Empty;
            }
        }

        private IEnumerator Fade(int animation, float from, float to, float duration)
        {
            for (float elapsed = 0f; elapsed < duration && animation == animations; elapsed += Time.deltaTime)
            {
                SetAlpha(Mathf.Lerp(from, to, elapsed / duration));
                yield return null;
            }
            if (animation == animations)
            {
                SetAlpha(to);
            }
        }

        /// <summary>
        /// Ends the running animation, if any, and gives the text its alpha back.
        /// </summary>
        private void StopAnimation()
        {
            animations++;
            if (animating)
            {
                animating = false;
                SetAlpha(restoreAlpha);
            }
        }

        private void SetAlpha(float alpha)
        {
            Color color = Color;
            color.a = alpha;
            Color = color;
        }
    }
}
