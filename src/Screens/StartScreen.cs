/*
 * Start screen whose play button continues a save or starts a new game. A save is resumed
 * directly. With no campaign chosen, the first level of the current campaign starts with a
 * warning. Otherwise the new game screen opens when several campaigns exist, or the campaign "C1"
 * is selected.
 */
using UnityEngine;
using BRIREVAN.UI;
using BRIREVAN.Events;
using BRIREVAN.Commands;
using BRIREVAN.Levels;
using System.Linq;

namespace BRIREVAN.Screens
{
	public class StartScreen : BRIREVAN.UI.Screen
	{
		public override void SubscribeEvents()
		{
			// The base listeners are added first and removed first in UnsubscribeEvents, keeping
			// the two methods symmetric.
			base.SubscribeEvents();

			Events.AddListener<InputAnyKeyDownEvent>(OnInputAnyKeyDown);
		}

		public override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();

			Events.RemoveListener<InputAnyKeyDownEvent>(OnInputAnyKeyDown);
		}

		private void OnInputAnyKeyDown(InputAnyKeyDownEvent e)
		{
		}

		public void OnPlay()
		{
			if (Game.HasSave())
			{
				Events.Raise(new GamePlayCommandEvent() { Handled = false });
			}
			else
			{
				if (string.IsNullOrEmpty(Game.CampaignId))
				{
					Log.Warning(string.Format("StartScreen.OnPlay() CampaignId not set, auto-starting first level."));
					// Moves to the first level and records the campaign id before raising the play
					// command, so the command sees a set campaign.
					Game.GotoLevelId(Game.Campaign.Levels.First().Id);
					Game.CampaignId = Game.Campaign.Id;
					Events.Raise(new GamePlayCommandEvent() { Handled = false });
				}
				else if (Game.Campaign.CampaignCount > 1)
				{
					// The new game screen opens only when the product offers more than one campaign.
					Events.Raise(new Events.UI.MenuOpenEvent() { ScreenId = ScreenId.NewGame });
				}
				else
				{
					Game.SelectCampaign("C1");
				}
			}
		}
	}
}
