/*
 * Main menu screen subclass with no members of its own; all behaviour comes from Screen.
 */
using UnityEngine;
using UnityEngine.UI;
using BRIREVAN.UI;

namespace BRIREVAN.Screens.Zen
{
	public class MainMenuScreen : BRIREVAN.UI.Screen
	{
	}
}
