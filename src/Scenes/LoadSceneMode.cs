using System;

using UnityEngine;

namespace BRIREVAN.Scenes
{
    /// <summary>
    /// Defines load scene modes.
    /// </summary>
    public enum LoadSceneMode
    {
        /// <summary>
        /// Single has no explicit value, so it is zero and the default.
        /// </summary>
        Single,
        Additive = 1000
    }
}
