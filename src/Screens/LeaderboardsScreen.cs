/*
 * Screen subclass with no members of its own; all behaviour comes from Screen.
 */
using UnityEngine;
using UnityEngine.UI;
using BRIREVAN.UI;

namespace BRIREVAN.Screens
{
	public class LeaderboardsScreen : BRIREVAN.UI.Screen
	{
	}
}
