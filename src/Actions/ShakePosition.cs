using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG;
using DG.Tweening;
using BRIREVAN;
using BRIREVAN.Extensions;

namespace BRIREVAN.Actions
{
	/// <summary>
	/// Shake position of the target game object.
	/// </summary>
	public class ShakePosition : Action
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BRIREVAN.Actions.ShakePosition"/> class.
		/// </summary>
		public ShakePosition() : base()
		{
			// Default shake length is one second unless Duration is changed.
			this.Duration = 1;
		}


		/// <summary>
		/// Shake position of the target game object.
		/// </summary>
		/// <param name="name">Name.</param>
		public override void ByName(string name)
		{
			GameObject go = GameObject.Find(name);

			if (go != null)
			{
				// check if the target game object is 'rect transform'
				RectTransform rect = go.GetComponent<RectTransform>();
				// UI elements get a scale shake instead of a position shake. Both use strength
				// 0.2, vibrato 6 and randomness 5, and both fade out.
				if (rect != null)
				{
					// shake scale effect
					ShortcutExtensions.DOShakeScale(go.transform, this.Duration, 0.2f, 6, 5, true);
				}
				else
				{
					// shake position effect
					ShortcutExtensions.DOShakePosition(go.transform, this.Duration, 0.2f, 6, 5, false, true);
				}
			}
			else
			{
				Log.Warning($"ShakePosition.ByName(name: {name}) name not found. No shaking going on.");
			}
		}
	}
}
