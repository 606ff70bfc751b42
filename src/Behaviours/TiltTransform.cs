/*
 * Holds a two-axis tilt range that defaults to -5 on both axes.
 */
using UnityEngine;

namespace BRIREVAN.Behaviours
{
    public class TiltTransform : BehaviourBase
    {
        public Vector2 range = new Vector2(-5.0f, -5.0f);
    }
}
