// Stand-in for DOTween (DG.Tweening): Tween, Tweener, Sequence, LoopType and the engine that advances tweens
// each frame with Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType
    {
        /// <summary>Each loop starts again from the start value.</summary>
        Restart,
        /// <summary>Loops go forward and backward in turn.</summary>
        Yoyo
    }

    /// <summary>A timed animation: one loop lasts Duration seconds; it plays on its own unless put in a Sequence.</summary>
    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal object target;
        internal float position;
        internal bool playing = true, started, complete, killed;
        internal Sequence sequence;

        /// <summary>Total length of all loops (infinite loops count once, as inside a Sequence).</summary>
        internal float FullDuration { get { return loops < 0 ? duration : duration * loops; } }

        /// <summary>Puts the tween at the given time from its start, applying the value there.</summary>
        internal void Goto(float time)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            position = time;
            int loop;
            float progress;
            if (duration <= 0 || (loops >= 0 && time >= duration * loops))
            {
                loop = Math.Max(loops, 1) - 1;
                progress = 1;
                complete = true;
            }
            else
            {
                loop = (int)Math.Floor(time / duration);
                progress = Math.Min((time - loop * duration) / duration, 1);
            }
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - progress : progress);
        }

        internal virtual void Startup()
        {
        }

        /// <summary>Applies the value at linear progress p (0..1) of a loop.</summary>
        protected abstract void Apply(float p);
    }

    /// <summary>A tween of one value, from the value it finds when it starts to its end value.</summary>
    public class Tweener : Tween
    {
        private readonly Func<Action<float>> setup;
        private readonly Func<float, float> ease;
        private Action<float> apply;

        internal Tweener(object target, float duration, Func<Action<float>> setup, bool linear = false)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            // DOTween's default ease is OutQuad.
            ease = linear ? (Func<float, float>)(t => t) : (t => t * (2 - t));
            TweenEngine.Add(this);
        }

        internal override void Startup()
        {
            apply = setup();
        }

        protected override void Apply(float p)
        {
            apply(ease(p));
        }
    }

    /// <summary>A timeline of tweens and intervals played as one tween.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
            TweenEngine.Add(this);
        }

        /// <summary>Adds a tween at the end of the sequence; the sequence now controls it.</summary>
        public Sequence Append(Tween tween)
        {
            tween.sequence = this;
            items.Add(new KeyValuePair<float, Tween>(duration, tween));
            duration += tween.FullDuration;
            return this;
        }

        /// <summary>Adds an empty interval at the start of the sequence.</summary>
        public Sequence PrependInterval(float interval)
        {
            for (int i = 0; i < items.Count; i++)
            {
                items[i] = new KeyValuePair<float, Tween>(items[i].Key + interval, items[i].Value);
            }
            duration += interval;
            return this;
        }

        protected override void Apply(float p)
        {
            float time = p * duration;
            foreach (KeyValuePair<float, Tween> item in items)
            {
                Tween tween = item.Value;
                if (tween.killed || TweenEngine.TargetGone(tween))
                {
                    continue;
                }
                if (time >= item.Key || p >= 1)
                {
                    tween.Goto(Math.Min(time - item.Key, tween.FullDuration));
                }
                else if (tween.started)
                {
                    tween.Goto(0);
                }
            }
        }
    }

    /// <summary>Advances the playing tweens once per frame, before the behaviours' Update.</summary>
    internal static class TweenEngine
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static readonly Action update = Update;

        internal static void Hook()
        {
            // idempotent, and again on each new tween: an engine reset (Host.Reset) clears the frame hooks
            Host.BeforeUpdate -= update;
            Host.BeforeUpdate += update;
        }

        internal static void Add(Tween tween)
        {
            Hook();
            tweens.Add(tween);
        }

        internal static int Kill(object target)
        {
            int killed = 0;
            foreach (Tween tween in tweens)
            {
                if (tween.target == target && !tween.killed && !tween.complete)
                {
                    tween.killed = true;
                    killed++;
                }
            }
            return killed;
        }

        internal static bool TargetGone(Tween tween)
        {
            UnityEngine.Object obj = tween.target as UnityEngine.Object;
            return tween.target is UnityEngine.Object && obj == null;
        }

        private static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.sequence != null || tween.killed || tween.complete || TargetGone(tween))
                {
                    tween.killed |= tween.sequence == null && !tween.complete;
                    tweens.Remove(tween);
                    continue;
                }
                if (tween.playing)
                {
                    tween.Goto(tween.position + dt);
                }
            }
        }
    }
}
