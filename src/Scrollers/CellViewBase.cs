/*
 * Base for EnhancedScroller cell views: each cell resets itself on Awake, listens for focus
 * commands only while enabled, and selects its first enabled selectable when a command names its
 * data index. Subclasses supply Reset.
 */
namespace BRIREVAN.Scrollers
{
    using BRIREVAN.Commands;
    using BRIREVAN.Events;
    using BRIREVAN.UI;
    using UnityEngine;
    using EnhancedUI.EnhancedScroller;

    /// <summary>
    /// Cell view base.
    /// </summary>
    public abstract class CellViewBase : EnhancedScrollerCellView, IResetable, IEventHandler
    {
        #region MonoBehaviourAPI

        protected virtual void Awake()
        {
            // Awake runs before OnEnable, so the cell is reset before it starts listening for
            // focus commands.
            Reset();
        }

        #endregion

        #region IEventHandler

        /// <summary>
        /// IEventHandler implementation.
        /// Called by our OnEnable().
        /// </summary>
        public virtual void SubscribeEvents()
        {
            BRIREVAN.Events.EventManager.Instance.AddListener<CellViewFocusCommandEvent>(OnCellViewFocusCommand);
        }
        /// <summary>
        /// IEventHandler implementation.
        /// Called by our OnDisable().
        /// </summary>
        public virtual void UnsubscribeEvents()
        {
            BRIREVAN.Events.EventManager.Instance.RemoveListener<CellViewFocusCommandEvent>(OnCellViewFocusCommand);
        }

        #endregion

        #region MonoBehaviourAPI

        protected virtual void OnEnable()
        {
            SubscribeEvents();
        }

        protected virtual void OnDisable()
        {
            UnsubscribeEvents();
        }

        #endregion

        #region "EventHandlers"

        private void OnCellViewFocusCommand(CellViewFocusCommandEvent e)
        {
            // The command reaches every enabled cell. Selection moves only in the cell whose
            // dataIndex matches, and only while the event is not marked handled. Nothing happens
            // if the cell has no enabled selectable.
            if (!e.Handled && e.DataIndex == dataIndex)
            {
                GameObject selectable = UIContainer.FindFirstEnabledSelectable(gameObject);
                if (selectable != null)
                {
                    UIContainer.SetSelected(selectable);
                }
            }
        }
        #endregion "EventHandlers"

        #region IResetable

        /// <summary>
        /// IResetable interface, called from Awake().
        /// </summary>
        public abstract void Reset();

        #endregion

        #region Object

        public override string ToString()
        {
            // Includes the scroller bookkeeping fields so a logged cell shows which data row it
            // holds.
            return string.Format("{0}, active {1}, dataIndex {2}, cellIndex {3}, cellIdentifier {4}",
                base.ToString(), active, dataIndex, cellIndex, cellIdentifier);
        }

        #endregion
    }
}
