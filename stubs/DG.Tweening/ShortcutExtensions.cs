// Stand-in for DOTween's shortcut extensions (DOScale, DOLocalMove, DOFade, DOShakePosition, DOShakeScale, DOKill).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static readonly System.Random random = new System.Random();

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return t => target.localScale = Lerp(start, endValue, t);
            });
        }

        /// <summary>Stops this target's tweens where they are; returns how many were stopped.</summary>
        public static int DOKill(this Component target)
        {
            // DOTween's DOKill also takes a complete flag that sends the tweens to their end
            // first. This stub has no such option.
            return TweenEngine.Kill(target);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                return t => target.localPosition = Lerp(start, endValue, t);
            });
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.color.a;
                return t =>
                {
                    Color c = target.color;
                    c.a = t >= 1 ? endValue : start + (endValue - start) * t;
                    target.color = c;
                };
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.alpha;
                return t => target.alpha = t >= 1 ? endValue : start + (endValue - start) * t;
            });
        }

        /// <summary>Shakes localScale around its start value and returns to it.</summary>
        public static Tweener DOShakeScale(Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            // In DOTween, DOShakeScale is an extension method on Transform, with defaults for
            // strength, vibrato, randomness and fadeOut. Here the target has no this modifier and
            // every argument must be given.
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                Func<float, Vector3> shake = Shake(duration, strength, vibrato, randomness, fadeOut);
                return t => target.localScale = start + shake(t);
            }, true);
        }

        /// <summary>Shakes localPosition (on x and y) around its start value and returns to it.</summary>
        public static Tweener DOShakePosition(Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            // As with DOShakeScale, this is no extension method here and has no default arguments,
            // unlike DOTween's Transform.DOShakePosition.
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                Func<float, Vector3> shake = Shake(duration, strength, vibrato, randomness, fadeOut);
                return t =>
                {
                    Vector3 p = start + shake(t);
                    target.localPosition = snapping ? new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), (float)Math.Round(p.z)) : p;
                };
            }, true);
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return t >= 1 ? b : t <= 0 ? a : Vector3.LerpUnclamped(a, b, t);
        }

        /// <summary>
        /// The shake path: vibrato points per second, each roughly opposite the last (turned by up to
        /// randomness degrees), of length strength (shrinking to zero when fadeOut), ending on zero offset.
        /// </summary>
        private static Func<float, Vector3> Shake(float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            int count = Math.Max(2, (int)Math.Round(vibrato * duration));
            var points = new Vector3[count + 1];
            double angle = random.NextDouble() * 360;
            for (int i = 1; i < count; i++)
            {
                angle += 180 + (random.NextDouble() * 2 - 1) * randomness;
                float length = fadeOut ? strength * (count - i) / count : strength;
                double rad = angle * Math.PI / 180;
                points[i] = new Vector3((float)Math.Cos(rad) * length, (float)Math.Sin(rad) * length, 0);
            }
            return t =>
            {
                if (t >= 1) return Vector3.zero;
                float segment = t * count;
                int i = (int)segment;
                return Vector3.LerpUnclamped(points[i], points[i + 1], segment - i);
            };
        }
    }
}
