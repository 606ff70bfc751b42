/*
 * Player setup screen whose OK button goes on to level selection.
 */
using UnityEngine.UI;
using BRIREVAN.UI;
using BRIREVAN.Network;
using BRIREVAN.Events;

namespace BRIREVAN.Screens
{
	public class PlayerConfigScreen : Screen
	{
		public void OnOK()
		{
			Game.SelectLevel();
		}
	}
}
