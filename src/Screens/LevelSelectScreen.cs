/*
 * Screen subclass with no members of its own; all behaviour comes from Screen.
 */
using BRIREVAN.Events;
using BRIREVAN.UI;
using UnityEngine.UI;

namespace BRIREVAN.Screens
{
	public class LevelSelectScreen : Screen
	{
	}
}
