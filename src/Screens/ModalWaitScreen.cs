/*
 * Modal wait screen whose cancel button raises a cancel command and then navigates back.
 */
using BRIREVAN.Events.UI;
using BRIREVAN.UI;

namespace BRIREVAN.Screens
{
	public class ModalWaitScreen : Screen
	{
		public void OnCancel()
		{
			// Raised before MenuBackEvent, so listeners can react to the cancel while the wait
			// screen is still the current screen.
			Events.Raise(new ModalWaitCancelCommandEvent() { Handled = false });
			Events.Raise(new MenuBackEvent());
		}
	}
}
