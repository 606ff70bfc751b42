/*
 * Play screen that lets the continue button be clicked only when a saved game exists.
 */
using UnityEngine.UI;
using BRIREVAN.UI;

namespace BRIREVAN.Screens
{
	public class PlayScreen : Screen
	{
		public SelectableController buttonContinue;

		protected override void OnEnable()
		{
			base.OnEnable();

			buttonContinue.Interactable = Game.HasSave();
		}
	}
}
