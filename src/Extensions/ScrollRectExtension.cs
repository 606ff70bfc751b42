/*
 * Coroutines that tween a ScrollRect's normalizedPosition to a target. Overloads take an Easer
 * directly, default to linear, or turn an AutoMotion.EaseType into an Easer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace BRIREVAN.Extensions 
{
    public static class ScrollRectExtension 
    {
		// Moves the scrollrect to a normalized position using a tween
		public static IEnumerator MoveTo(this ScrollRect scrollRect, Vector2 target, float duration, Easer ease)
		{
			float elapsed = 0;
			Vector2 start = scrollRect.normalizedPosition;
			Vector2 range = target - start;

			while (elapsed < duration)
			{
				elapsed = Mathf.MoveTowards(elapsed, duration, Time.deltaTime);
				// Both axes share one eased fraction. For example, moving from (0, 1) to (0, 0)
				// scrolls a vertical list from top to bottom.
				scrollRect.normalizedPosition = start + (range * ease(elapsed / duration));
				// Yielding 0 waits one frame, the same as yield return null.
				yield return 0;
			}

			scrollRect.normalizedPosition = target;
		}

		public static IEnumerator MoveTo(this ScrollRect scrollRect, Vector2 target, float duration)
		{
			return MoveTo(scrollRect, target, duration, AutoMotion.Ease.Linear);
		}

		public static IEnumerator MoveTo(this ScrollRect scrollRect, Vector2 target, float duration, AutoMotion.EaseType ease)
		{
			return MoveTo(scrollRect, target, duration, AutoMotion.Ease.FromType(ease));
		}
    }
}
