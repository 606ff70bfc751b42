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
	/// Show the target game object.
	/// </summary>
	public class Show : Action
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BRIREVAN.Actions.Show"/> class.
		/// </summary>
		public Show() : base()
		{
		}


		/// <summary>
		/// Show the target game object.
		/// </summary>
		/// <param name="name">Name.</param>
		public override void ByName(string name)
		{
			GameObject go = FindGameObject(name);

			if (go != null)
			{
				// check if the game object does not active
				if (go.activeSelf == false)
				{
					// An inactive object is only activated. Its CanvasGroup alpha is not touched,
					// so an alpha left at zero stays at zero.
					go.SetActive(true);
				}
				// if the game object active already, then show it by alpha or others
				else
				{
					// if the target has CanvasGroup
					CanvasGroup cg = go.GetComponent<CanvasGroup>();

					// show target by alpha
					if (cg != null)
					{
						// An already active object is faded to full alpha over Duration. Without a
						// CanvasGroup nothing changes.
						cg.DOFade(1, this.Duration);
					}
					else
					{
						Log.Warning($"Show.ByName(name: {name}) CanvasGroup not found. Cannot show.");
					}
				}
			}
			else
			{
				Log.Warning($"Show.ByName(name: {name}) name not found. Cannot show.");
			}
		}
	}
}
