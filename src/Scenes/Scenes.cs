using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using BRIREVAN.Boards;
using BRIREVAN.Animations;
using BRIREVAN.Events;
using BRIREVAN.Commands;
using BRIREVAN.Extensions;

namespace BRIREVAN.Scenes
{
	/// <summary>
	/// Request to load a scene. May be altered by handlers.
	/// </summary>
	public class LoadSceneCommandEvent : CommandEvent
	{
		/// <summary>
		/// Raisers shown set Handled = false and pass a SceneName with Mode Single, which replaces
		/// all loaded scenes.
		/// </summary>
		public LoadSceneCommandEvent () : base(){

		}

		/// <summary>
		/// Gets or sets the name of the scene.
		/// </summary>
		/// <value>The name of the scene.</value>
		public string SceneName{ get; set; }

		/// <summary>
		/// Gets or sets the scene load mode.
		/// </summary>
		/// <value>The mode.</value>
		public LoadSceneMode Mode{ get; set; }

		/// <summary>
		/// Used in logs; it extends the base event text with the scene name and mode.
		/// </summary>
		public override string ToString ()
		{
			return String.Format ("{0}, SceneName {1}, Mode {2}", base.ToString(), SceneName, Mode);
		}
	}

	/// <summary>
	/// Request to unload a scene. May be altered by handlers.
	/// </summary>
	public class UnloadSceneCommandEvent : CommandEvent
	{
		/// <summary>
		/// Raised like the load command, with Handled = false and the scene's name.
		/// </summary>
		public UnloadSceneCommandEvent () : base(){

		}

		/// <summary>
		/// Gets or sets the name of the scene.
		/// </summary>
		/// <value>The name of the scene.</value>
		public string SceneName{ get; set; }

		public override string ToString ()
		{
			return String.Format ("{0}, SceneName {1}", base.ToString(), SceneName);
		}
	}
}
