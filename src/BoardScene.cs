/*
 * Extends the base scene with board play. Directional input moves the board cursor within an
 * allowed region, and Action1 selects the cursor's coordinate. The other actions press the
 * on-screen buttons through simulated pointer events, or call the button action directly when a
 * button isn't assigned. A CommandPlayerStateEvent listener disables the five buttons while the
 * command player is loaded or ready and re-enables them when it is disabled or unloaded. Outside
 * Normal application mode, the scene opens as Playback and refuses board input.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BRIREVAN.Commands;
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using BRIREVAN.UI;
using BRIREVAN.Boards;
using BRIREVAN.Recorders;

namespace BRIREVAN
{
	/// <summary>
	/// Board scene. All scenes whose content includes a playing board.
	/// </summary>
	public class BoardScene : BaseScene
	{
		public Button buttonMenu;
		public SelectableController selectableButtonMenu;
		public Button buttonHint;
		public SelectableController selectableButtonHint;
		public Button buttonReplay;
		public SelectableController selectableButtonReplay;
		public Button buttonGuide;
		public SelectableController selectableButtonGuide;
		public Button buttonLevel;
		public SelectableController selectableButtonLevel;
		public GameObject buttonGuideIcon;

		public IBoard Board
		{
			get
			{
				// Uses an as cast, so this is null when the current controller is not an IBoard.
				return (Game.Controller as IBoard);
			}
		}

		public BoardAnimations animations{ get; set; }

		#region lifecycle

		protected override void OnEnable ()
		{
			base.OnEnable ();
			// Runs before Start, which builds the SceneOpenEvent from id, so non-Normal sessions
			// are announced as ScreenId.Playback.
			if (!ApplicationManager<GameManager>.ValidateMode (ApplicationMode.Normal, this))
				id = ScreenId.Playback;
		}

		#endregion

		#region events

		/// <summary>
		/// Subscribes the events.
		/// </summary>
		public override void SubscribeEvents()
		{
			base.SubscribeEvents ();
			Events.AddListener<CommandPlayerStateEvent> (OnCommandPlayerState);
		}

		/// <summary>
		/// Unsubscribes the events.
		/// </summary>
		public override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents ();
			Events.RemoveListener<CommandPlayerStateEvent> (OnCommandPlayerState);
		}

		private void OnCommandPlayerState(CommandPlayerStateEvent e)
		{
			// Only events already marked handled change the buttons.
			if (!e.Handled)
				return;

			// States not listed here leave the buttons as they are.
			switch (e.State)
			{
			case CommandPlayerState.Disabled:
			case CommandPlayerState.Unloaded:
				ToggleButtons (true);
				break;
			case CommandPlayerState.Loaded:
				ToggleButtons (false);
				break;
			case CommandPlayerState.Ready:
				ToggleButtons (false);
				break;
			}
		}

		/// <summary>
		/// Sets all five selectables with no null check, so each must be assigned in the scene.
		/// </summary>
		void ToggleButtons( bool on)
		{
			selectableButtonGuide.Interactable = on;
			selectableButtonHint.Interactable = on;
			selectableButtonLevel.Interactable = on;
			selectableButtonMenu.Interactable = on;
			selectableButtonReplay.Interactable = on;
		}
		#endregion

		#region buttons

		/// <summary>
		/// Replaces the base MenuBackEvent with opening the main menu.
		/// </summary>
		public override void OnBackButton()
		{
			OnMenuButton ();
		}

		public void OnMenuButton()
		{
			Events.Raise (new MenuOpenEvent () { ScreenId = ScreenId.MainMenu });
		}

		public void OnGuideButton()
		{
			Events.Raise (new BoardGuideCommandEvent () { Handled = false });
		}

		public void OnLevelButton()
		{
			Events.Raise (new MenuOpenEvent () { ScreenId = ScreenId.LevelSelect });
		}

		public void OnHintButton()
		{
			// Refreshes the cached animations from the board singleton on every request and sends
			// them with the board in the hint request.
			animations = BRIREVAN.Boards.Board.Instance.animations;
			Events.Raise (new BoardHintRequestEvent () { Handled = false, Board = Board, Animations = animations });
		}

		public void OnLevelNumberButton()
		{
			var format = "{0} ({1}k)";
			var levelNumber = this.Game.Campaign.Level.Caption; 
			var designScore = Game.Campaign.Level.DesignScore / 1000.0f;
			// Example: caption 12 with DesignScore 3500 gives 3500 / 1000 = 3.5 and the bark text
			// "12 (3.5k)".
			var barkText = string.Format (format, levelNumber, designScore.ToString ());
			Events.Raise (new HudBarkEvent () { BarkText = barkText });
		}

		#endregion

		#region input

		protected override void OnNorth()
		{
			if (!CanHandleInput ())
				return;
			
			// Targets the cell one step north of the cursor. Move ignores a null target or one
			// outside the allowed region, so a blocked step leaves the cursor where it is.
			Move (Board.CoordinateAt (Board.Cursor.Coordinate, Compass.North, 1));
		}

		protected override void OnSouth()
		{
			if (!CanHandleInput ())
				return;
			
			Move (Board.CoordinateAt (Board.Cursor.Coordinate, Compass.South, 1));
		}

		protected override void OnEast()
		{
			if (!CanHandleInput ())
				return;
			
			Move (Board.CoordinateAt (Board.Cursor.Coordinate, Compass.East, 1));
		}

		protected override void OnWest()
		{
			if (!CanHandleInput ())
				return;
			
			Move (Board.CoordinateAt (Board.Cursor.Coordinate, Compass.West, 1));
		}

		protected override void OnAction1()
		{
			if (!CanHandleInput ())
				return;
			Board.SelectedCoordinate (Board.Cursor.Coordinate);
		}

		protected override void OnMenu()
		{
			if (!CanHandleInput ())
				return;
			// Submitting through the button runs its onClick handlers and shows its highlight. The
			// direct call gives the same action without the visual feedback.
			if (buttonMenu != null)
				StartCoroutine (SimulateButtonPress (buttonMenu));
			else
			{
				Log.Warning (String.Format ("BoardScene.OnMenu() buttonMenu not assigned. Calling action directly."));
				OnMenuButton ();
			}
		}

		protected virtual void OnGuide()
		{
			if (!CanHandleInput ())
				return;
			if (buttonGuide != null)
				StartCoroutine (SimulateButtonPress (buttonGuide));
			else
			{
				Log.Warning (String.Format ("BoardScene.OnGuide() buttonGuide not assigned. Calling action directly."));
				OnGuideButton ();
			}
		}

		/// <summary>
		/// Action2 does nothing here, so the base behaviour of raising the action event and going
		/// back is dropped.
		/// </summary>
		protected override void OnAction2()
		{
		}

		protected override void OnAction3()
		{
			if (!CanHandleInput ())
				return;
			if (buttonReplay != null)
				StartCoroutine (SimulateButtonPress (buttonReplay));
			else
			{
				Log.Warning (String.Format ("BoardScene.OnAction4() buttonReplay not assigned. Calling action directly."));
				// Without a replay button, raises the replay request for the current level id
				// directly.
				Events.Raise( new GamePlayCommandEvent() { Handled = false, ContentId = Game.Campaign.Level.Id });}
		}

		protected override void OnAction4()
		{
			if (!CanHandleInput ())
				return;
			if (buttonHint != null)
				StartCoroutine (SimulateButtonPress (buttonHint));
			else
			{
				Log.Warning (String.Format ("BoardScene.OnAction4() buttonHint not assigned. Calling action directly."));
				OnHintButton ();
			}
		}

		protected override void OnAction5()
		{
			if (!CanHandleInput ())
				return;
			if (buttonLevel != null)
				StartCoroutine (SimulateButtonPress (buttonLevel));
			else
			{
				Log.Warning (String.Format ("BoardScene.OnAction5() buttonLevel not assigned. Calling action directly."));
				OnLevelButton ();
			}
		}

		protected override void OnAction6()
		{
			if (!CanHandleInput ())
				return;
			if (buttonGuide != null)
				StartCoroutine (SimulateButtonPress (buttonGuide));
			else
			{
				Log.Warning (String.Format ("BoardScene.OnAction5() buttonGuide not assigned. Calling action directly."));
				OnGuideButton ();
			}
		}

		protected bool CanHandleInput()
		{
			// Input is accepted only outside GameOver and LevelUp and only in Normal application
			// mode, so playback sessions ignore board input.
			return Game.State != GameState.GameOver && Game.State != GameState.LevelUp && ApplicationManager<GameManager>.ValidateMode (ApplicationMode.Normal, this);
		}

		protected virtual IEnumerator SimulateButtonPress(Button button)
		{
			PointerEventData pointer = new PointerEventData (EventSystem.current);
			// Pointer enter followed by submit highlights and triggers the button. The exit after
			// 0.2 seconds clears the highlight.
			ExecuteEvents.Execute<IPointerEnterHandler> (button.gameObject, pointer, ExecuteEvents.pointerEnterHandler);
			ExecuteEvents.Execute<ISubmitHandler> (button.gameObject, pointer, ExecuteEvents.submitHandler);

			yield return WaitFor.Seconds (0.2f);

			ExecuteEvents.Execute<IPointerExitHandler> (button.gameObject, pointer, ExecuteEvents.pointerExitHandler);
		}

		private void Move(Coordinate moveTo)
		{
			List<string> moveRegion = null;
				// In editor mode the cursor may move over every active tile; in play it is limited
				// to the move region.
				if (Board.EditorMode)
				{
					moveRegion = Board.ActiveTiles;
				}
				else 
				{
					moveRegion = Board.MoveRegion;
				}
			// The region is a list of coordinate strings, so the target is matched by its ToString
			// value.
			if (moveTo != null && moveRegion.Contains (moveTo.ToString ())) {
				// A successful move shows the cursor, moves it and pulses the token at the target.
				Board.Cursor.Visible = true;
				Board.Cursor.Coordinate = moveTo;
				Board.PulseToken (moveTo, TokenPulseKind.Punch);
			}

		}
		#endregion

	}
}
