// Stand-in for the AutoMotion plug-in's easing: the Easer delegate, EaseType and the Ease curves (Penner's equations).
using System;

/// <summary>Maps progress t in [0,1] to eased progress (0 at t=0, 1 at t=1).</summary>
public delegate float Easer(float t);

namespace AutoMotion
{
    /// <summary>The named ease curves.</summary>
    public enum EaseType
    {
        Linear,
        /// <summary>Additive: equal increments per unit of time, the same curve as Linear.</summary>
        Add,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InSine, OutSine, InOutSine,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InBack, OutBack, InOutBack,
        InElastic, OutElastic, InOutElastic,
        InBounce, OutBounce, InOutBounce
    }

    /// <summary>The ease curves, and the lookup from EaseType.</summary>
    public static class Ease
    {
        private const float HalfPi = (float)(Math.PI / 2);
        private const float Back = 1.70158f;
        private const float BackInOut = Back * 1.525f;

        public static readonly Easer Linear = t => t;
        public static readonly Easer InQuad = t => t * t;
        public static readonly Easer OutQuad = t => t * (2 - t);
        public static readonly Easer InOutQuad = t => t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
        public static readonly Easer InCubic = t => t * t * t;
        public static readonly Easer OutCubic = t => 1 - InCubic(1 - t);
        public static readonly Easer InOutCubic = t => t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
        public static readonly Easer InQuart = t => t * t * t * t;
        public static readonly Easer OutQuart = t => 1 - InQuart(1 - t);
        public static readonly Easer InOutQuart = t => t < 0.5f ? 8 * InQuart(t) : 1 - 8 * InQuart(1 - t);
        public static readonly Easer InQuint = t => t * t * t * t * t;
        public static readonly Easer OutQuint = t => 1 - InQuint(1 - t);
        public static readonly Easer InOutQuint = t => t < 0.5f ? 16 * InQuint(t) : 1 - 16 * InQuint(1 - t);
        public static readonly Easer InSine = t => 1 - (float)Math.Cos(t * HalfPi);
        public static readonly Easer OutSine = t => (float)Math.Sin(t * HalfPi);
        public static readonly Easer InOutSine = t => 0.5f * (1 - (float)Math.Cos(Math.PI * t));
        public static readonly Easer InExpo = t => t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
        public static readonly Easer OutExpo = t => t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
        public static readonly Easer InOutExpo = t => t <= 0 ? 0 : t >= 1 ? 1
            : t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1 - 0.5f * (float)Math.Pow(2, -20 * t + 10);
        public static readonly Easer InCirc = t => 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
        public static readonly Easer OutCirc = t => (float)Math.Sqrt(Math.Max(0, (2 - t) * t));
        public static readonly Easer InOutCirc = t => t < 0.5f ? 0.5f * InCirc(2 * t) : 0.5f + 0.5f * OutCirc(2 * t - 1);
        public static readonly Easer InBack = t => t * t * ((Back + 1) * t - Back);
        public static readonly Easer OutBack = t => 1 - InBack(1 - t);
        public static readonly Easer InOutBack = t => t < 0.5f
            ? 0.5f * (4 * t * t * ((BackInOut + 1) * 2 * t - BackInOut))
            : 1 - 0.5f * (4 * (1 - t) * (1 - t) * ((BackInOut + 1) * 2 * (1 - t) - BackInOut));
        public static readonly Easer OutElastic = t => t <= 0 ? 0 : t >= 1 ? 1
            : (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * (2 * Math.PI) / 0.3) + 1);
        public static readonly Easer InElastic = t => 1 - OutElastic(1 - t);
        public static readonly Easer InOutElastic = t => t < 0.5f ? 0.5f * InElastic(2 * t) : 0.5f + 0.5f * OutElastic(2 * t - 1);
        public static readonly Easer OutBounce = t =>
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        };
        public static readonly Easer InBounce = t => 1 - OutBounce(1 - t);
        public static readonly Easer InOutBounce = t => t < 0.5f ? 0.5f * InBounce(2 * t) : 0.5f + 0.5f * OutBounce(2 * t - 1);

        /// <summary>The curve for an EaseType.</summary>
        public static Easer FromType(EaseType type)
        {
            switch (type)
            {
                case EaseType.InQuad: return InQuad;
                case EaseType.OutQuad: return OutQuad;
                case EaseType.InOutQuad: return InOutQuad;
                case EaseType.InCubic: return InCubic;
                case EaseType.OutCubic: return OutCubic;
                case EaseType.InOutCubic: return InOutCubic;
                case EaseType.InQuart: return InQuart;
                case EaseType.OutQuart: return OutQuart;
                case EaseType.InOutQuart: return InOutQuart;
                case EaseType.InQuint: return InQuint;
                case EaseType.OutQuint: return OutQuint;
                case EaseType.InOutQuint: return InOutQuint;
                case EaseType.InSine: return InSine;
                case EaseType.OutSine: return OutSine;
                case EaseType.InOutSine: return InOutSine;
                case EaseType.InExpo: return InExpo;
                case EaseType.OutExpo: return OutExpo;
                case EaseType.InOutExpo: return InOutExpo;
                case EaseType.InCirc: return InCirc;
                case EaseType.OutCirc: return OutCirc;
                case EaseType.InOutCirc: return InOutCirc;
                case EaseType.InBack: return InBack;
                case EaseType.OutBack: return OutBack;
                case EaseType.InOutBack: return InOutBack;
                case EaseType.InElastic: return InElastic;
                case EaseType.OutElastic: return OutElastic;
                case EaseType.InOutElastic: return InOutElastic;
                case EaseType.InBounce: return InBounce;
                case EaseType.OutBounce: return OutBounce;
                case EaseType.InOutBounce: return InOutBounce;
                default: return Linear; // Linear, Add
            }
        }
    }
}
