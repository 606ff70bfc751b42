// Stand-in for UnityEngine.UI.ScrollRect: holds the normalized scroll position, and reports its changes.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        Vector2 m_NormalizedPosition = new Vector2(0f, 1f);   // Unity starts scrolled to the top left

        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        /// <summary>Scroll position, 0..1 on each axis (y = 1 is the top); a change raises onValueChanged.</summary>
        public Vector2 normalizedPosition
        {
            get => m_NormalizedPosition;
            set
            {
                if (m_NormalizedPosition == value) return;
                m_NormalizedPosition = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
