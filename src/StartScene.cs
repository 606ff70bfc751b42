using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using BRIREVAN.Events.UI;

namespace BRIREVAN
{
	/// <summary>
	/// This is the first scene proper in Another Brick
	/// </summary>
	public class StartScene : BaseScene
	{
		public StartScene ():base() {}

		/// <summary>
		/// Opens the start menu once the scene has started.
		/// </summary>
		/// <returns>The start.</returns>
		public override IEnumerator Start()
		{
			// The start menu opens only after the base has announced the scene and set Ready, one
			// frame or more after load.
			yield return StartCoroutine (base.Start ());
			Events.Raise (new MenuOpenEvent () { ScreenId = ScreenId.Start });
		}
	}
}
