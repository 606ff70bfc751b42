/*
 * New game screen with two resets. One only starts a new game, and the other first resets the
 * poetry campaign and achievements.
 */
using UnityEngine;
using UnityEngine.UI;
using BRIREVAN.UI;
using BRIREVAN.Campaigns.Zen;

namespace BRIREVAN.Screens.Zen
{
	public class NewGameScreen : BRIREVAN.UI.Screen
	{
		public void OnResetScore()
		{
			Game.SelectNewGame();
		}

		public void OnResetAll()
		{
			// Both resets run before SelectNewGame, so the new game starts from cleared state.
			CampaignPoetry.Instance.Reset();
			Achievements.ResetAchievements();
			Game.SelectNewGame();
		}
	}
}
