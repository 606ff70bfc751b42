/*
 * Raised when a view controller's state changes, carrying the controller, so listeners can ignore
 * other controllers, and the new state.
 */
namespace BRIREVAN.Scrollers
{
    using BRIREVAN.Events;
    using UnityEngine;
    using Event = BRIREVAN.Events.Event;

    /// <summary>
    /// View controller state change event.
    /// </summary>
    public class ViewControllerStateEvent : Event
    {
        #region Public

        public ViewControllerBase ViewController { get; set; }
        public ViewControllerState State { get; set; }

        #endregion

        #region Object

        public override string ToString()
        {
            return string.Format("{0}, State {1}", base.ToString(), State);
        }

        #endregion
    }
}
