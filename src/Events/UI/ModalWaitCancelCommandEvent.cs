using BRIREVAN.Commands;

namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Cancels the wait of the modal wait screen.
    /// </summary>
    public class ModalWaitCancelCommandEvent : CommandEvent
    {
    }
}
