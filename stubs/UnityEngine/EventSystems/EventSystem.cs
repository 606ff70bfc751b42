// Stand-in for UnityEngine.EventSystems.EventSystem: the current event system and its selected object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        /// <summary>The first enabled event system (the one enabled earliest).</summary>
        public static EventSystem current
        {
            get => systems.Count > 0 ? systems[0] : null;
            set { systems.Remove(value); if (value != null) systems.Insert(0, value); }
        }

        /// <summary>Forgets every event system (the host's engine reset).</summary>
        internal static void Reset() => systems.Clear();

        GameObject selected;
        bool selecting;

        /// <summary>Whether navigation events (move, submit, cancel) are sent; input modules read it.</summary>
        public bool sendNavigationEvents { get; set; } = true;

        public GameObject currentSelectedGameObject => selected;

        /// <summary>Deselects the old object and selects the new one, sending the deselect and select
        /// events to their handlers. A call made while a selection is under way is ignored, as in Unity.</summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selecting)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            selecting = true;
            if (selected != this.selected)
            {
                ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.deselectHandler);
                this.selected = selected;
                ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.selectHandler);
            }
            selecting = false;
        }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!systems.Contains(this)) systems.Add(this);
        }

        protected override void OnDisable()
        {
            systems.Remove(this);
            base.OnDisable();
        }
    }
}
