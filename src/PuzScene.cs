/*
 * Scene without a board whose back action, through OnMenuButton, opens the main menu unless a UI
 * screen is already open; otherwise it keeps the base behaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using BRIREVAN.Events.UI;

namespace BRIREVAN
{
	/// <summary>
	/// A scene within Another Brick
	/// </summary>
	public class PuzScene : BaseScene
	{
		public PuzScene():base () {
		}

		public override void Awake()
		{
			base.Awake ();
		}

		public override void OnBackButton()
		{
			OnMenuButton ();
		}

		public virtual void OnMenuButton()
		{
			if (BRIREVAN.UI.ScreenManager.IsOpen)
				return;
			Events.Raise (new MenuOpenEvent () { ScreenId = ScreenId.MainMenu });
		}
	}
}
