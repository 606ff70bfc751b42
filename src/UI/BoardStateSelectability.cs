/*
 * Sets the required SelectableController's Interactable from the board state: false during
 * level-bonus and level-up states, true otherwise. It runs on enable with BoardState.None, which
 * makes it interactable, and again on each BoardStateEvent. Outside Normal mode nothing changes.
 */
namespace BRIREVAN.UI
{
    using UnityEngine;

    using BRIREVAN.Events;

    using BRIREVAN.Boards;

    [RequireComponent(typeof(SelectableController))]
    public class BoardStateSelectability : EventHandler
    {
        #region Private Data.
        private SelectableController selectableController;
        #endregion

        protected override void OnEnable()
        {
            base.OnEnable();

            // RequireComponent should guarantee the controller, but its absence is logged rather
            // than thrown.
            selectableController = GetComponent<SelectableController>();
            if(selectableController == null) { Log.Error(string.Format("BoardStateSelectability.OnEnable() did not find a selectable controller")); }

            // With no state known yet, the default None leaves the control interactable.
            ToggleSelectable();
        }

        public override void SubscribeEvents()
        {
            Events.AddListener<BoardStateEvent>(OnBoardState);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<BoardStateEvent>(OnBoardState);
        }

        protected virtual void OnBoardState(BoardStateEvent e)
        {
            ToggleSelectable(e.State);
        }
        
        protected virtual void ToggleSelectable(BoardState state = BoardState.None)
        {
            // Outside Normal mode the controller keeps whatever Interactable value it already has.
            if(!ApplicationManager<GameManager>.ValidateMode(ApplicationMode.Normal, this)) { return; }

            var isInteractable = true;

            switch(state)
            {
                // Never interactable.
                case BoardState.LevelBonus:
                case BoardState.LevelBonusDone:
                case BoardState.LevelUp:
                case BoardState.LevelingUp:
                    isInteractable = false;
                    break;

                // Default 'Interactable' state.
                default:
                    isInteractable = true;
                    break;
            }

            selectableController.Interactable = isInteractable;
        }
    }
}
