using BRIREVAN.Events.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BRIREVAN.UI
{
    /// <summary>
    /// Controls the selectable (e.g. Button) on its game object: whether it is interactable, and
    /// the events raised when it is selected or pointed at, which carry its hint.
    /// </summary>
    public class SelectableController : BehaviourBase, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Shown in the hint line while this control is selected or pointed at.
        /// </summary>
        public string hint;

        private Selectable selectable;

        /// <summary>
        /// The selectable on this game object.
        /// </summary>
        public Selectable Selectable
        {
            get
            {
                if (selectable == null)
                {
                    selectable = GetComponent<Selectable>();
                }
                return selectable;
            }
        }

        public bool Interactable
        {
            get { return Selectable.interactable; }
            set { Selectable.interactable = value; }
        }

        protected virtual void Awake()
        {
            selectable = GetComponent<Selectable>();
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            Events.Raise(new SelectEvent() { Sender = this, Selectable = Selectable, Hint = hint });
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            Events.Raise(new DeselectEvent() { Sender = this });
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            Events.Raise(new PointerEnterEvent() { Sender = this, Hint = hint });
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            Events.Raise(new PointerExitEvent() { Sender = this });
        }
    }
}
