/*
 * Spawns copies of a prefab under this object and drifts each one independently. A coroutine per
 * copy gives it a random start, then repeatedly pauses and eases it to a new random scale, alpha
 * and position over duration seconds while the animation runs. Play clears the previous copies
 * first, so calling it again replaces them rather than adding more.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BRIREVAN;
using BRIREVAN.Extensions;

namespace BRIREVAN
{
    // Subclasses BackgroundAnimation:
    public class Bokehs : BackgroundAnimation
    {
        // The prefab that is animated.
        public GameObject animationPrefab;

        // The number of prefabs to instantiate.
        public int prefabCount = 10;

        // The duration of the prefabs movement.
        public float duration = 20.0f;

        // Ease type.
        public AutoMotion.EaseType easeType;

        /// <summary>
        /// Copies owned by this component; they are destroyed and rebuilt on every Play.
        /// </summary>
        List<GameObject> prefabs = new List<GameObject>();

        #region MonoBehaviour Lifecycle
        public void Start()
        {
            Play();
        }
        #endregion

        public override void Play()
        {
            base.Play();

            foreach (var prefab in prefabs)
            {
                Destroy(prefab);
            }
            prefabs.Clear();

            // With background animations turned off, Play leaves no copies behind.
            if (!Game.ShowBackgroundAnimations) return;

            for (int i = 0; i < prefabCount; i++)
            {
                var go = Instantiate(animationPrefab);
                go.transform.parent = transform;
                // Copies take this object's layer so they render and cull with it.
                go.layer = gameObject.layer;
                prefabs.Add(go);
            }

            foreach (var prefab in prefabs)
            {
                StartCoroutine(Animate(prefab));
            }
        }

        // Animate bokeh.
        private IEnumerator Animate(GameObject prefab)
        {
            var sprite = prefab.GetComponent<SpriteRenderer>();
            #region Consts
            const float scaleMin = 0.9f;
            const float scaleMax = 1.5f;

            const float alphaMin = 0.05f;
            const float alphaMax = 0.2f;

            const float xMin = -3.0f;
            const float xMax = 3.0f;
            const float yMin = -1.0f;
            const float yMax = 4.5f;
            #endregion
            float scale = UnityEngine.Random.Range(scaleMin, scaleMax);
            var scaleVector = new Vector3(scale, scale, scale);
            prefab.transform.localScale = scaleVector;

            float x = UnityEngine.Random.Range(xMin, xMax);
            float y = UnityEngine.Random.Range(yMin, yMax);

            // Positions are set in world space with z at 0, whatever the parent's position.
            prefab.transform.position = new Vector3(x, y, 0.0f);

            if (sprite != null)
            {
                // A zero-duration fade sets the starting alpha, between 0.05 and 0.2, at once.
                // Prefabs without a SpriteRenderer use the transform fade instead.
                yield return StartCoroutine(sprite.FadeTo(UnityEngine.Random.Range(alphaMin, alphaMax), 0.0f, easeType));
            }
            else
            {
                yield return StartCoroutine(prefab.transform.FadeTo(UnityEngine.Random.Range(alphaMin, alphaMax), 0.0f, easeType));
            }

            // IsRunning is checked once per cycle, so a copy finishes its current move before it
            // stops.
            while (IsRunning)
            {
                // The integer overload of Random.Range excludes its maximum, so pauses last 2, 3,
                // 4 or 5 seconds.
                yield return WaitFor.Seconds(UnityEngine.Random.Range(2, 6));

                scale = UnityEngine.Random.Range(scaleMin, scaleMax);
                var scaler = StartCoroutine(AutoMotion.Auto.ScaleTo(prefab.transform, new Vector3(scale, scale, scale), duration, easeType));

                Coroutine fader;
                if (sprite != null)
                {
                    fader = StartCoroutine(sprite.FadeTo(UnityEngine.Random.Range(alphaMin, alphaMax), duration, easeType));
                }
                else
                {
                    fader = StartCoroutine(prefab.transform.FadeTo(UnityEngine.Random.Range(alphaMin, alphaMax), duration, easeType));
                }

                x = UnityEngine.Random.Range(xMin, xMax);
                y = UnityEngine.Random.Range(yMin, yMax);
                var mover = StartCoroutine(AutoMotion.Auto.MoveTo(prefab.transform, new Vector2(x, y), duration, easeType));

                // Scale, fade and move run together. Waiting on each in turn ends the step once
                // the slowest has finished, and only then does the next pause begin.
                yield return scaler;
                yield return fader;
                yield return mover;
            }
        }
    }
}
