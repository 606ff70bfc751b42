/*
 * Provides the shared scene behaviour. Awake creates the GameManager from a resource prefab when
 * no instance exists. Start waits a frame, binds Rewired player 0 if input is ready, announces the
 * scene with a SceneOpenEvent built from id and Flags, and sets the state to Ready. Each frame,
 * Update skips work when the game is unfocused or input isn't ready, binds player 0 if it is still
 * missing, and otherwise polls buttons in HandleInput. Each pressed button maps to a virtual On*
 * hook that raises a reused InputActionEvent, and subclasses override these hooks to act on boards
 * or menus.
 */
using System;
using EventHandler=BRIREVAN.Events.EventHandler;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using BRIREVAN.UI;
using BRIREVAN.Achievements;

namespace BRIREVAN
{
	/// <summary>
	/// Base class for all scenes. <see cref="BaseScene"/>.
	/// </summary>
	public class BaseScene : EventHandler
	{

		/// <summary>
		/// Gets the achievement manager.
		/// </summary>
		/// <value>The achievements.</value>
		public AchievementManager Achievements
		{
			get
			{
				return AchievementManager.Instance;
			}
		}

		public SceneState State
		{ 
			get
			{
				return GetState ();
			}
			set
			{
				SetState (value);
			}
		}
		/// <summary>
		/// Backing field, written only through SetState, which ignores values equal to the current
		/// one.
		/// </summary>
		private SceneState state;

		public SceneType sceneType;
		[BitMask(typeof(ScreenFlags))]
		public ScreenFlags Flags;
		public ScreenId id;

		public virtual void Awake()
		{
			// Creates the manager only when no instance exists, so any scene can be opened first
			// and still have one.
			if (!Singleton<GameManager> .Instance)
			{
				var prefabGameManager = (GameObject)Resources.Load ("Base/GameManager");
				// The rename is applied to the loaded prefab asset, not to the instance that
				// Instantiate returns.
				prefabGameManager.name = "GameManager"; 
				Instantiate (prefabGameManager);
			}
		}

		public virtual System.Collections.IEnumerator Start()
		{
			// Yields one frame first. If input is still unready here, Update binds player 0 later.
			yield return null;
			if (ReInput.isReady) 
			{
				input = ReInput.players.GetPlayer (0);
			}

			BRIREVAN.UI.Scene scene = new BRIREVAN.UI.Scene (id, Flags);
			Events.Raise (new SceneOpenEvent () { Scene = scene });
			State = SceneState.Ready;
		}

		/// <summary>
		/// Rewired player 0. It stays null until ReInput is ready, and HandleInput is reached only
		/// once it is set.
		/// </summary>
		Player input;
		/// <summary>
		/// A single event instance is reused for every input action, so a handler that keeps a
		/// reference sees Sender and InputAction overwritten on the next press.
		/// </summary>
		protected BRIREVAN.Events.InputActionEvent inputActionEvent = new Events.InputActionEvent();

		#region events
		/// <summary>
		/// Subscribes the events.
		/// </summary>
		public override void SubscribeEvents()
		{
		}

		/// <summary>
		/// Unsubscribes the events.
		/// </summary>
		public override void UnsubscribeEvents()
		{
		}
		#endregion

		protected virtual void OnNorth()
		{
			HandleInputActionEvent (InputAction.North);
		}

		protected virtual void OnSouth()
		{
			HandleInputActionEvent (InputAction.South);
		}

		protected virtual void OnEast()
		{
			HandleInputActionEvent (InputAction.East);
		}

		protected virtual void OnWest()
		{
			HandleInputActionEvent (InputAction.West);
		}

		protected virtual void OnMenu()
		{
			HandleInputActionEvent (InputAction.Menu);
			OnBackButton ();
		}

		protected virtual void OnAction1()
		{
			HandleInputActionEvent (InputAction.Action1);
		}

		protected virtual void OnAction2()
		{
			HandleInputActionEvent (InputAction.Action2);
			OnBackButton ();
		}

		protected virtual void OnAction3()
		{
			HandleInputActionEvent (InputAction.Action3);
		}

		protected virtual void OnAction4()
		{
			HandleInputActionEvent (InputAction.Action4);
		}

		protected virtual void OnAction5()
		{
			HandleInputActionEvent (InputAction.Action5);
		}

		protected virtual void OnAction6()
		{
			HandleInputActionEvent (InputAction.Action6);
		}

		protected virtual void Update()
		{
			// Game is null-checked, so a scene without a game still processes input; only an
			// unfocused game blocks it.
			if (Game != null && !Game.Focused) {
				return;
			}
			if (!ReInput.isReady)
				return;
			// The frame that binds the player handles no input, so polling starts on the next
			// frame.
			if (input == null) 
			{
				input = ReInput.players.GetPlayer (0);
			}
			else
			{
				HandleInput ();
			}
		}

		protected virtual void HandleInput()
		{
			// All button polling is skipped while any UI screen is open.
			if (BRIREVAN.UI.ScreenManager.IsOpen)
				return;

			// This chain fires at most one of Menu, Action1 to Action6 or South per frame, in this
			// priority order. The chain below runs independently, so Action1 and Vertical up in
			// the same frame call both OnAction1 and OnNorth.
			if (input.GetButtonDown("Menu"))
				OnMenu ();
			else if (input.GetButtonDown("Action1"))
				OnAction1 ();
			else if (input.GetButtonDown("Action2"))
				OnAction2();
			else if (input.GetButtonDown("Action3"))
				OnAction3();
			else if (input.GetButtonDown("Action4"))
				OnAction4();
			else if (input.GetButtonDown("Action5"))
				OnAction5();
			else if (input.GetButtonDown("Action6"))
				OnAction6();
			else if (input.GetNegativeButtonDown("Vertical") || input.GetNegativeButtonDown("Vertical2"))
				OnSouth();

			if (input.GetButtonDown("Vertical") || input.GetButtonDown("Vertical2"))
				OnNorth();
			else if (input.GetNegativeButtonDown("Horizontal") || input.GetNegativeButtonDown("Horizontal2"))
				OnWest ();
			else if (input.GetButtonDown("Horizontal") || input.GetButtonDown("Horizontal2"))
				OnEast();
		}

		protected virtual void HandleInputActionEvent(InputAction inputAction)
		{
			inputActionEvent.Sender = this;
			inputActionEvent.InputAction = inputAction;
			EventManager.Instance.Raise (inputActionEvent);
		}

		public virtual void OnBackButton()
		{
			// Requests a back step for this scene's id. BoardScene and PuzScene replace this with
			// opening the main menu.
			Events.Raise (new MenuBackEvent () { ScreenId = id });
		}

		/// <summary>
		/// Gets the state.
		/// </summary>
		/// <returns>The state.</returns>
		private SceneState GetState()
		{
			return state;
		}

		/// <summary>
		/// Sets the state.
		/// </summary>
		/// <param name="value">State.</param>
		private void SetState(SceneState value)
		{
			// Only stores the value; no event is raised on a change.
			if (state != value) {
				state = value;

			}
		}
	}
}
