using UnityEngine;
using DG.Tweening;

namespace BRIREVAN.Actions
{
	/// <summary>
	/// Hide the target game object (the mirror of <see cref="BRIREVAN.Actions.Show"/>).
	/// </summary>
	public class Hide : Action
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BRIREVAN.Actions.Hide"/> class.
		/// </summary>
		public Hide() : base()
		{
		}


		/// <summary>
		/// Hide the target game object.
		/// </summary>
		/// <param name="name">Name.</param>
		public override void ByName(string name)
		{
			GameObject go = FindGameObject(name);

			if (go != null)
			{
				// an inactive game object is hidden already
				if (go.activeSelf == true)
				{
					// if the target has CanvasGroup
					CanvasGroup cg = go.GetComponent<CanvasGroup>();

					// hide target by alpha, so that Show can fade it back
					if (cg != null)
					{
						cg.DOFade(0, this.Duration);
					}
					// otherwise deactivate it
					else
					{
						go.SetActive(false);
					}
				}
			}
			else
			{
				Log.Warning($"Hide.ByName(name: {name}) name not found. Cannot hide.");
			}
		}
	}
}
