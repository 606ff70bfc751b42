using BRIREVAN.Events;
using System;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using FullSerializer;

namespace BRIREVAN.UI
{   
    /// <summary>
    /// Models a scene. Used to link a scene name with a screen Id and flags.
    /// </summary>
    public class Scene
    {       
        public Scene(ScreenId screenId, ScreenFlags flags)
        {
            this.ScreenId = screenId;
            this.Flags = flags;
        }
        /// <summary>
        /// Flags are left out of this text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} ScreenId={1}", base.ToString(),this.ScreenId);
        }

        public ScreenId ScreenId { get; set; }
        [BitMask(typeof(ScreenFlags))] public ScreenFlags Flags;
    }
}
