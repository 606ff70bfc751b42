/*
 * Drives the object's scale in one of three modes. Loop and Wave set the scale every frame from
 * AutoMotion.Auto, using duration, the two scales and offset. OneShot runs a single tween there
 * and back each time the component is enabled, and Update leaves it alone.
 */
using DG.Tweening;
using UnityEngine;

namespace BRIREVAN.Behaviours
{
    public class ScaleTransform : BehaviourBase
    {
        public enum MoveType
        {
            Loop    = 100,
            Wave    = 200,
            OneShot = 300
        }

        public float duration = 0.0f;
        [Range(0.0f, 1.0f)]
        public float offset = 0.0f;

        public MoveType moveType    = MoveType.Loop;

        public Vector3 fromScale    = Vector3.one;
        public Vector3 toScale      = Vector3.one;

        public void OnEnable()
        {
            if(moveType == MoveType.OneShot)
            {
                transform.localScale = fromScale;
                // Two yoyo loops go to toScale and back to fromScale, so the pulse takes twice the
                // duration: 1 s for a duration of 0.5.
                transform.DOScale(toScale, duration).SetLoops(2, LoopType.Yoyo);
            }
        }

        // Update is called once per frame
        void Update()
        {
            if(moveType == MoveType.Loop)
            {
                transform.localScale = AutoMotion.Auto.Loop(duration, fromScale, toScale, offset);
            }
            else if(moveType == MoveType.Wave)
            {
                transform.localScale = AutoMotion.Auto.Wave(duration, fromScale, toScale, offset);
            }
        }
    }
}
