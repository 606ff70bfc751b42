using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BRIREVAN.Actions
{
	/// <summary>
	/// An animated action on a game object found by name (show, hide, ping, shake, set text).
	/// Actions are carried by tips and recorded commands, so their settings are plain
	/// properties that serialize.
	/// </summary>
	public abstract class Action
	{
		/// <summary>
		/// Name (or path, as for GameObject.Find) of the target game object.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Seconds the animation lasts.
		/// </summary>
		public float Duration { get; set; }

		/// <summary>
		/// Extra settings by key, e.g. "value" for Text.
		/// </summary>
		public Dictionary<string, string> Options { get; set; }


		/// <summary>
		/// Initializes a new instance of the <see cref="BRIREVAN.Actions.Action"/> class.
		/// </summary>
		protected Action()
		{
		}


		/// <summary>
		/// Runs the action on the target game object with this name.
		/// </summary>
		/// <param name="name">Name.</param>
		public abstract void ByName(string name);


		/// <summary>
		/// Runs the action on target, or on the object named <see cref="Name"/> when target is
		/// null, and lasts <see cref="Duration"/> seconds, so a caller can wait for it.
		/// </summary>
		/// <param name="target">Target game object, or null.</param>
		public virtual IEnumerator Execute(GameObject target)
		{
			ByName(target != null ? target.name : Name);
			yield return new WaitForSeconds(Duration);
		}


		/// <summary>
		/// Finds a game object by name like GameObject.Find, but also finds inactive objects
		/// under an active root, so that they can be shown.
		/// </summary>
		/// <returns>The game object, or null.</returns>
		/// <param name="name">Name.</param>
		protected GameObject FindGameObject(string name)
		{
			GameObject go = GameObject.Find(name);
			if (go != null)
			{
				return go;
			}

			foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>())
			{
				if (root.parent == null)
				{
					foreach (Transform child in root.GetComponentsInChildren<Transform>(true))
					{
						if (child.name == name)
						{
							return child.gameObject;
						}
					}
				}
			}
			return null;
		}
	}
}
