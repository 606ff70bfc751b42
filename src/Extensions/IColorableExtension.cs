/*
 * Tweening coroutines for any IColorable. FadeTo animates alpha and keeps the starting RGB, while
 * ColorTo moves all four channels toward a target colour. Both use the same frame loop: elapsed
 * time capped at duration, an Easer from AutoMotion.Ease.FromType, one write and one yield per
 * frame, then a final write of the exact target.
 */
using BRIREVAN.Colors;
using System.Collections;
using UnityEngine;
using BRIREVAN.UI;

namespace BRIREVAN.Extensions 
{
    public static class IColorableExtension 
    {
		public static IEnumerator FadeTo(this IColorable colorable, float target, float duration)
		{
			return FadeTo(colorable, target, duration, AutoMotion.EaseType.Linear);
		}

		public static IEnumerator FadeTo(this IColorable colorable, float target, float duration, AutoMotion.EaseType easeType)
		{
			float elapsed = 0;

			float r = colorable.Color.r;
			float g = colorable.Color.g;
			float b = colorable.Color.b;
			float start = colorable.Color.a;
			float range = target - start;
			Easer ease = AutoMotion.Ease.FromType(easeType);

			while (elapsed < duration)
			{
				elapsed = Mathf.MoveTowards(elapsed, duration, Time.deltaTime);
				// RGB was read once before the loop, so other colour changes made during the fade
				// are replaced each frame.
				colorable.Color = new Color(r, g, b, start + (range * ease(elapsed / duration)));
				yield return null;
			}

			colorable.Color = new Color(r, g, b, target);
		}

		public static IEnumerator ColorTo(this IColorable colorable, Color target, float duration)
		{
			return ColorTo(colorable, target, duration, AutoMotion.EaseType.Linear);
		}

		public static IEnumerator ColorTo(this IColorable colorable, Color target, float duration, AutoMotion.EaseType easeType)
		{
			float elapsed = 0;

			float startA = colorable.Color.a;
			float rangeA = target.a - startA;
			float startR = colorable.Color.r;
			float rangeR = target.r - startR;
			float startG = colorable.Color.g;
			float rangeG = target.g - startG;
			float startB = colorable.Color.b;
			float rangeB = target.b - startB;
			Easer ease = AutoMotion.Ease.FromType(easeType);

			while (elapsed < duration)
			{
				elapsed = Mathf.MoveTowards(elapsed, duration, Time.deltaTime);
				// All four channels share one eased fraction. For example, going from (1,0,0,1) to
				// (0,0,1,1) with an ease that returns 0.5 gives (0.5,0,0.5,1).
				colorable.Color = new Color(
					startR + (rangeR * ease(elapsed / duration)),
					startG + (rangeG * ease(elapsed / duration)),
					startB + (rangeB * ease(elapsed / duration)), 
					startA + (rangeA * ease(elapsed / duration)));
				yield return null;
			}

			colorable.Color = target;
		}
    }
}
