/*
 * Extension coroutines that tween one property of a Unity component from its current value to a
 * target over a duration. The property is audio volume, the alpha of a renderer material, canvas
 * group, image, sprite, TextMeshPro or legacy text, or a ScoreText score. Each one reads the start
 * value once. Every frame it advances elapsed time by Time.deltaTime, maps elapsed/duration
 * through an Easer from AutoMotion.Ease.FromType, writes the result and yields null to wait a
 * frame. After the loop the exact target is written, so a duration of zero or less snaps at once.
 * Overloads without an ease type pass EaseType.Linear, and WaitAtMost is a timed wait that a key
 * press ends early.
 */
using BRIREVAN.UI;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRIREVAN.Extensions
{
    public static class AutoExtension
    {
        public static IEnumerator FadeTo(this AudioSource audioSource, float target, float duration, AutoMotion.EaseType easeType)
        {
            float elapsed = 0;
            // A positive target is treated as a fade-in from silence, not from the current volume.
            // For example, target 0.8 with volume 0.3 gives start 0 and range 0.8, so the first
            // frame writes a volume near 0. A target of 0 or less fades down from the current
            // volume.
            float start = (target > 0) ? 0 : audioSource.volume;
            float range = target - start;
            Easer ease = AutoMotion.Ease.FromType(easeType);

            while (elapsed < duration)
            {
                // MoveTowards caps elapsed at duration, so the last frame evaluates ease(1) and
                // the loop then ends. For example, duration 1 with 0.3 s frames gives fractions
                // 0.3, 0.6, 0.9 and then 1.
                elapsed = Mathf.MoveTowards(elapsed, duration, Time.deltaTime);
                audioSource.volume = start + (range * ease(elapsed / duration));
                yield return null;
            }

            // Writes the exact target after the last eased step, and it is the only write when
            // duration is zero or less.
            audioSource.volume = target;
        }

        public static IEnumerator FadeTo(this Transform transform, float target, float duration, AutoMotion.EaseType easeType)
        {
            float elapsed = 0;

            // Requires a Renderer on the same GameObject. In Unity, reading renderer.material
            // gives this renderer its own material instance, so the fade does not change other
            // objects that share the material.
            Renderer renderer = transform.GetComponent<Renderer>();
            // RGB is captured once and only alpha animates, so colour changes made elsewhere
            // during the fade are overwritten every frame.
            float r = renderer.material.color.r;
            float g = renderer.material.color.g;
            float b = renderer.material.color.b;
            float start = renderer.material.color.a;
            float range = target - start;
            Easer ease = AutoMotion.Ease.FromType(easeType);

            while (elapsed < duration)
            {
                elapsed = Mathf.MoveTowards(elapsed, duration, Time.deltaTime);
                renderer.material.color = new Color(r, g, b, start + (range * ease(elapsed / duration)));
                yield return null;
            }

            renderer.material.color = new Color(r, g, b, target);
        }

        public static IEnumerator FadeTo(this CanvasGroup canvasGroup, float target, float duration)
        {
            // Linear convenience overload. The returned iterator does nothing until it is stepped,
            // for example by StartCoroutine.
            return FadeTo(canvasGroup, target, duration, AutoMotion.EaseType.Linear);
        }

        public static IEnumerator FadeTo(this CanvasGroup canvasGroup, float target, float duration, AutoMotion.EaseType easeType)
        {
            float elapsed = 0;

            float start = canvasGroup.alpha;
            float range = target - start;
            Easer ease = AutoMotion.Ease.FromType(easeType);

            while (elapsed < duration)
            {
                elapsed = Mathf.MoveTowards(elapsed, duration, Time.deltaTime);
                canvasGroup.alpha = start + (range * ease(elapsed / duration));
                yield return null;
            }

            canvasGroup.alpha = target;
        }

        public static IEnumerator FadeTo(this Transform transform, float target, float duration)
        {
            return FadeTo(transform, target, duration, AutoMotion.EaseType.Linear);
        }

        /// <summary>
        /// Same alpha-only tween as the Renderer version, written straight to the Image's color.
        /// </summary>
        public static IEnumerator FadeTo(this Image sprite, float target, float duration, AutoMotion.EaseType easeType)
        {
            float elapsed = 0;

            float r = sprite.color.r;
            float g = sprite.color.g;
            float b = sprite.color.b;
            float start = sprite.color.a;
            float range = target - start;
            Easer ease = AutoMotion.Ease.FromType(easeType);

            while (elapsed < duration)
            {
                elapsed = Mathf.MoveTowards(elapsed, duration, Time.deltaTime);
                sprite.color = new Color(r, g, b, start + (range * ease(elapsed / duration)));
                yield return null;
            }

            sprite.color = new Color(r, g, b, target);
        }

        public static IEnumerator FadeTo(this Image sprite, float target, float duration)
        {
            return FadeTo(sprite, target, duration, AutoMotion.EaseType.Linear);
        }

        /// <summary>
        /// Same alpha-only tween, applied to the SpriteRenderer's color.
        /// </summary>
        public static IEnumerator FadeTo(this SpriteRenderer sprite, float target, float duration, AutoMotion.EaseType easeType)
        {
            float elapsed = 0;

            float r = sprite.color.r;
            float g = sprite.color.g;
            float b = sprite.color.b;
            float start = sprite.color.a;
            float range = target - start;
            Easer ease = AutoMotion.Ease.FromType(easeType);

            while (elapsed < duration)
            {
                elapsed = Mathf.MoveTowards(elapsed, duration, Time.deltaTime);
                sprite.color = new Color(r, g, b, start + (range * ease(elapsed / duration)));
                yield return null;
            }

            sprite.color = new Color(r, g, b, target);
        }

        public static IEnumerator FadeTo(this SpriteRenderer sprite, float target, float duration)
        {
            return FadeTo(sprite, target, duration, AutoMotion.EaseType.Linear);
        }

        /// <summary>
        /// Same alpha-only tween for TextMeshPro text; the legacy Text overload below works the
        /// same way.
        /// </summary>
        public static IEnumerator FadeTo(this TMP_Text text, float target, float duration, AutoMotion.EaseType easeType)
        {
            float elapsed = 0;

            float r = text.color.r;
            float g = text.color.g;
            float b = text.color.b;
            float start = text.color.a;
            float range = target - start;
            Easer ease = AutoMotion.Ease.FromType(easeType);

            while (elapsed < duration)
            {
                elapsed = Mathf.MoveTowards(elapsed, duration, Time.deltaTime);
                text.color = new Color(r, g, b, start + (range * ease(elapsed / duration)));
                yield return null;
            }

            text.color = new Color(r, g, b, target);
        }

        public static IEnumerator FadeTo(this TMP_Text text, float target, float duration)
        {
            return FadeTo(text, target, duration, AutoMotion.EaseType.Linear);
        }

        public static IEnumerator FadeTo(this Text text, float target, float duration, AutoMotion.EaseType easeType)
        {
            float elapsed = 0;

            float r = text.color.r;
            float g = text.color.g;
            float b = text.color.b;
            float start = text.color.a;
            float range = target - start;
            Easer ease = AutoMotion.Ease.FromType(easeType);

            while (elapsed < duration)
            {
                elapsed = Mathf.MoveTowards(elapsed, duration, Time.deltaTime);
                text.color = new Color(r, g, b, start + (range * ease(elapsed / duration)));
                yield return null;
            }

            text.color = new Color(r, g, b, target);
        }

        public static IEnumerator FadeTo(this Text text, float target, float duration)
        {
            return FadeTo(text, target, duration, AutoMotion.EaseType.Linear);
        }

        public static IEnumerator ScoreTo(this ScoreText scoreText, int target, float duration, AutoMotion.EaseType easeType)
        {
            float elapsed = 0;

            int start = scoreText.Score;
            int range = target - start;
            Easer ease = AutoMotion.Ease.FromType(easeType);

            while (elapsed < duration)
            {
                elapsed = Mathf.MoveTowards(elapsed, duration, Time.deltaTime);
                // The int cast truncates toward zero. For example, 0 to 10 at eased fraction 0.55
                // shows 5, and 10 to 0 at 0.55 gives 10 + (int)(-5.5) = 5. The final write
                // guarantees the exact target.
                scoreText.Score = start + (int)(range * ease(elapsed / duration));
                yield return null;
            }

            scoreText.Score = target;
        }

        /// <summary>
        /// Counts the duration down by Time.deltaTime but stops in any frame where Input.anyKeyDown
        /// reports a new key or mouse press. The check runs before the first yield, so a press in
        /// the starting frame ends it at once. Use it inside a coroutine as yield return
        /// 2f.WaitAtMost().
        /// </summary>
        public static IEnumerator WaitAtMost(this float duration)
        {
            while (duration > 0 && !Input.anyKeyDown)
            {
                duration -= Time.deltaTime;
                yield return null;
            }
        }
    }
}
