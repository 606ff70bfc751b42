using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Animations;

namespace BRIREVAN
{
    // Subclasses AnimationHandler:
    public class BackgroundAnimation : AnimationHandler
    {
        #region Overriden VSEventHandler Methods
        // Use to register events and their handlers.
        public override void SubscribeEvents()
        {
        }

        /// <summary>
        /// No events are handled here. Subclasses drive their animation directly.
        /// </summary>
        public override void UnsubscribeEvents()
        {
        }
        #endregion
    }
}
