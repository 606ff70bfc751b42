// Stand-in for the AutoMotion plug-in's Auto helpers: tween coroutines on a Transform (also usable as extension
// methods) that advance with Time.deltaTime each frame and end exactly on the target, and the Loop/Wave oscillators.
using System;
using System.Collections;
using UnityEngine;

namespace AutoMotion
{
    public static class Auto
    {
        /// <summary>Moves localPosition to target over duration seconds.</summary>
        public static IEnumerator MoveTo(this Transform transform, Vector3 target, float duration, EaseType easeType = EaseType.Linear)
        {
            Vector3 start = transform.localPosition;
            return Run(duration, easeType, t => transform.localPosition = Vector3.LerpUnclamped(start, target, t), () => transform.localPosition = target);
        }

        /// <summary>Scales localScale to target over duration seconds.</summary>
        public static IEnumerator ScaleTo(this Transform transform, Vector3 target, float duration, EaseType easeType = EaseType.Linear)
        {
            Vector3 start = transform.localScale;
            return Run(duration, easeType, t => transform.localScale = Vector3.LerpUnclamped(start, target, t), () => transform.localScale = target);
        }

        /// <summary>Turns localRotation to target over duration seconds.</summary>
        public static IEnumerator RotateTo(this Transform transform, Quaternion target, float duration, EaseType easeType = EaseType.Linear)
        {
            Quaternion start = transform.localRotation;
            return Run(duration, easeType, t => transform.localRotation = Quaternion.SlerpUnclamped(start, target, t), () => transform.localRotation = target);
        }

        /// <summary>
        /// A saw-tooth from 'from' to 'to' repeating every duration seconds of game time; offset (0..1) shifts the phase.
        /// </summary>
        public static Vector3 Loop(float duration, Vector3 from, Vector3 to, float offset = 0)
        {
            return Vector3.LerpUnclamped(from, to, Phase(duration, offset));
        }

        /// <summary>
        /// A smooth (cosine) swing from 'from' to 'to' and back every duration seconds of game time; offset (0..1)
        /// shifts the phase.
        /// </summary>
        public static Vector3 Wave(float duration, Vector3 from, Vector3 to, float offset = 0)
        {
            float t = 0.5f - 0.5f * (float)Math.Cos(2 * Math.PI * Phase(duration, offset));
            return Vector3.LerpUnclamped(from, to, t);
        }

        private static float Phase(float duration, float offset)
        {
            if (duration <= 0)
            {
                return 1;
            }
            float phase = Time.time / duration + offset;
            return phase - (float)Math.Floor(phase);
        }

        /// <summary>
        /// Steps elapsed time by Time.deltaTime each frame, applying the eased progress, then applies the exact end.
        /// A duration of zero or less applies the end at once, without waiting a frame.
        /// </summary>
        private static IEnumerator Run(float duration, EaseType easeType, Action<float> apply, Action end)
        {
            Easer ease = Ease.FromType(easeType);
            float elapsed = 0;
            while (elapsed < duration)
            {
                elapsed = Mathf.MoveTowards(elapsed, duration, Time.deltaTime);
                apply(ease(elapsed / duration));
                yield return null;
            }
            end();
        }
    }
}
