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
	/// Text.
	/// </summary>
	public class Text : Action
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BRIREVAN.Actions.Text"/> class.
		/// </summary>
		public Text() : base()
		{
		}


		/// <summary>
		/// Process the target text component.
		/// </summary>
		/// <param name="name">Name.</param>
		public override void ByName(string name)
		{
			GameObject go = FindGameObject(name);

			if (go != null)
			{
				// check if the game object has text components
				TMP_Text text = go.GetComponent<TMP_Text>();
				// Only TextMeshPro text is handled. A legacy UI Text on the target falls through
				// to the warning.
				if (text != null)
				{
					// has 'value' key?
					if (Options != null && Options.ContainsKey("value"))
					{
						// Without Options or a "value" key, the text is left as is and nothing is
						// logged.
						text.text = Options["value"];
					}
				}
				else
				{
					Log.Warning($"Text.ByName(name: {name}) TMP_Text not found. Cannot manage text.");
				}
			}
			else
			{
				Log.Warning($"Text.ByName(name: {name}) name not found. Cannot manage text.");
			}
		}
	}
}
