/*
 * Records grid and cell-token commands by listening for seven command event types and passing each
 * to the base recorder's Write once it is marked handled. SubscribeEvents and UnsubscribeEvents
 * let the base class act first, then add or remove the same seven listeners. The two lists must
 * stay in step, or a listener would be left registered after unsubscribing.
 */
using BRIREVAN.Commands;
using BRIREVAN.Events;
using BRIREVAN.Players;
using BRIREVAN.Boards;
using BRIREVAN.Tokens;
using UnityEngine;
using Event = BRIREVAN.Events.Event;

namespace BRIREVAN.Grids
{ 
    public class GridCommandRecorder : CommandRecorder
    {
        public override void SubscribeEvents()
        {
            base.SubscribeEvents();
            Events.AddListener<GridResetCommandEvent>(OnGridResetCommand);
            Events.AddListener<RemoveCellTokenCommandEvent>(OnRemoveCellTokenCommand);
            Events.AddListener<AddCellTokenCommandEvent>(OnAddCellTokenCommand);
            Events.AddListener<MoveCellTokenCommandEvent>(OnMoveCellTokenCommand);
            Events.AddListener<LoadCellTokenCommandEvent>(OnLoadCellTokenCommand);
            Events.AddListener<SaveCellTokenCommandEvent>(OnSaveCellTokenCommand);
            Events.AddListener<SetCellTokenCommandEvent>(OnSetCellTokenCommand);
        }

        public override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            Events.RemoveListener<GridResetCommandEvent>(OnGridResetCommand);
            Events.RemoveListener<RemoveCellTokenCommandEvent>(OnRemoveCellTokenCommand);
            Events.RemoveListener<AddCellTokenCommandEvent>(OnAddCellTokenCommand);
            Events.RemoveListener<MoveCellTokenCommandEvent>(OnMoveCellTokenCommand);
            Events.RemoveListener<LoadCellTokenCommandEvent>(OnLoadCellTokenCommand);
            Events.RemoveListener<SaveCellTokenCommandEvent>(OnSaveCellTokenCommand);
            Events.RemoveListener<SetCellTokenCommandEvent>(OnSetCellTokenCommand);
        }
        #region events to record
        #region On Event handlers and helpers
        /// <summary>
        /// Each per-type handler is virtual, so a subclass can change recording for one command
        /// type while the rest keep the shared HandleEvent path.
        /// </summary>
        protected virtual void OnSetCellTokenCommand(SetCellTokenCommandEvent e)
        {
            HandleEvent(e);
        }
        protected virtual void OnGridResetCommand(GridResetCommandEvent e)
        {
            HandleEvent(e);
        }
        protected virtual void OnRemoveCellTokenCommand(RemoveCellTokenCommandEvent e)
        {
            HandleEvent(e);
        }
        protected virtual void OnAddCellTokenCommand(AddCellTokenCommandEvent e)
        {
            HandleEvent(e);
        }
        protected virtual void OnMoveCellTokenCommand(MoveCellTokenCommandEvent e)
        {
            HandleEvent(e);
        }
        protected virtual void OnLoadCellTokenCommand(LoadCellTokenCommandEvent e)
        {
            HandleEvent(e);
        }
        protected virtual void OnSaveCellTokenCommand(SaveCellTokenCommandEvent e)
        {
            HandleEvent(e);
        }
        #endregion

        /// <summary>
        /// Only events already marked handled when this listener runs are written; an unhandled
        /// command leaves no record.
        /// </summary>
        protected virtual void HandleEvent(CommandEvent e)
        {
            if (e.Handled)
            {
                Write(e);
            }
        }
        #endregion
    }
}
