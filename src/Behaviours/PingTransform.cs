/*
 * Plays a one-off pulse: it snaps the scale to fromScale and tweens it to toScale over duration.
 * If a sprite is set, it makes the sprite opaque and fades it out in the final quarter. It runs on
 * Start when playOnStart is set, and Ping can be called again to replay it.
 */
using DG.Tweening;
using UnityEngine;

namespace BRIREVAN.Behaviours
{
    public class PingTransform : BehaviourBase
    {
        public float duration = 0.0f;
        public SpriteRenderer sprite = null;

        public bool playOnStart = true;

        public Vector3 fromScale = Vector3.one;
        public Vector3 toScale = Vector3.one;

        public void Start()
        {
            if(playOnStart)
            {
                Ping();
            }
        }

        public void Ping()
        {
            // For a duration of 2, the fade waits 1.5 s and lasts 0.5 s, so it ends with the scale
            // tween.
            float fadeDuration = duration * 0.25f;
            float timeToFade = duration - fadeDuration;

            if(sprite != null)
            {
                sprite.DOFade(1, 0.0f);
            }

            transform.localScale = fromScale;

            // Tweening a value from start to end, for <duration> seconds.
            transform.DOScale(toScale, duration).SetLoops(1, LoopType.Yoyo);

            if (sprite != null)
            {
                // Create sequence
                Sequence fadeSeq = DOTween.Sequence();

                // Fade sequence
                fadeSeq.PrependInterval(timeToFade);
                fadeSeq.Append(sprite.DOFade(0, fadeDuration));
                fadeSeq.Play();
            }
        }
    }
}
