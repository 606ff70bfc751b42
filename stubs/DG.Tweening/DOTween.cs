// Stand-in for DOTween's entry points and settings: DOTween.Init/Sequence and the tween extension methods.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Starts the tween engine (tweens also start it on first use).</summary>
        public static void Init()
        {
            TweenEngine.Hook();
        }

        /// <summary>A new empty sequence, playing once it has content.</summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Sets the number of loops (-1: infinite) and how they repeat.</summary>
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.loops = loops == 0 ? 1 : loops;
            tween.loopType = loopType;
            return tween;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Plays a paused tween (tweens play by default).</summary>
        public static T Play<T>(this T tween) where T : Tween
        {
            tween.playing = true;
            return tween;
        }

        /// <summary>Yield this in a coroutine to wait until the tween completes or is killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween tween)
        {
            return new WaitForCompletionInstruction(tween);
        }

        private sealed class WaitForCompletionInstruction : CustomYieldInstruction
        {
            private readonly Tween tween;

            internal WaitForCompletionInstruction(Tween tween)
            {
                this.tween = tween;
            }

            public override bool keepWaiting
            {
                get { return !tween.complete && !tween.killed; }
            }
        }
    }
}
