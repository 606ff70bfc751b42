/*
 * Main menu screen that, on enable, shows the current campaign level as a hint.
 */
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using BRIREVAN.UI;
using UnityEngine.UI;

namespace BRIREVAN.Screens
{
	public class MainMenuScreen : Screen
	{
		protected override void OnEnable()
		{
			base.OnEnable();

			var levelIndex = Game.Campaign.Level.Number;
			var levelCaption = Game.Campaign.Level.Caption;
			var levelDesignScore = Game.Campaign.Level.DesignScore;
			// Number 3, caption "Dunes" and DesignScore 12500 give the hint "3. Dunes (12.5k)".
			var hint = string.Format("{0}. {1} ({2}k)", levelIndex, levelCaption, (levelDesignScore/1000f).ToString());
			EventManager.Instance.Raise(new HintEvent() { Sender = this, Hint = hint });
		}
	}
}
