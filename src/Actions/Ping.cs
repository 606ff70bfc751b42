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
	/// Ping the target game object.
	/// </summary>
	public class Ping : Action
	{
		/// <summary>
		/// Object to spawn.
		/// </summary>
		private GameObject objectToSpawn;


		/// <summary>
		/// The name of the object to load at runtime.
		/// </summary>
		/// <value>The filename.</value>
		public string filename = "Base/Ping";


		/// <summary>
		/// Get the object to spawn from resources.
		/// </summary>
		/// <value>The object to spawn.</value>
		public GameObject ObjectToSpawn
		{
			// Resources.Load runs only while the cached field is null, so a failed load is retried
			// on every later access.
			get
			{
				if (this.objectToSpawn == null)
				{
					// Resources.Load returns a plain Object, so this cast throws if the asset at
					// filename is not a GameObject.
					this.objectToSpawn = (GameObject) Resources.Load(filename);
				}

				return this.objectToSpawn;
			}
		}


		/// <summary>
		/// Process the action by its name of the target game object.
		/// </summary>
		/// <param name="name">Name.</param>
		public override void ByName(string name)
		{
			GameObject spawnedGameObject = null;
			GameObject targetGameObject = GameObject.Find(name);

			if (targetGameObject != null)
			{
				if (ObjectToSpawn != null)
				{
					// instantiate the spawned object
					spawnedGameObject = GameObject.Instantiate(ObjectToSpawn);
					spawnedGameObject.name = "Ping";

					// check if the target game object is 'rect transform'
					RectTransform rect = targetGameObject.GetComponent<RectTransform>();
					// UI targets do not get the ping as a child. It stays at scene root and is
					// placed at the rect's centre, not its pivot. For example, a 100x50 rect with
					// pivot (0,0) has local centre (50,25).
					if (rect != null)
					{
						// transform the 'local center' point into 'world position'
						Vector2 rectLocalCenter = rect.rect.center;
						Vector3 worldPosition = rect.TransformPoint(rectLocalCenter);

						// set the position of spawned object in the center of 'target rect transform'
						spawnedGameObject.transform.position = worldPosition;
					}
					else
					{
						// Other targets get the ping as a child, so it follows them. It is then
						// zeroed onto the target's origin.
						spawnedGameObject.transform.SetParent(targetGameObject.transform, worldPositionStays: true);
						spawnedGameObject.transform.localPosition = Vector3.zero;
					}
					// This is set after parenting, so in the parented case scale and rotation are
					// relative to the target.
					spawnedGameObject.transform.localScale = Vector3.one;
					spawnedGameObject.transform.localRotation = Quaternion.identity;
				}
			}
			else
			{
				Log.Warning($"Ping.ByName(name: {name}) name not found");
			}
		}
	}
}
