// Stand-in for Unity Standard Assets' BlurOptimized image effect: a camera effect switched on and off with enabled.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>Blurs what the camera renders while enabled (there is no renderer in the stand-in).</summary>
    public class BlurOptimized : MonoBehaviour
    {
    }
}
