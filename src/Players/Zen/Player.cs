using BRIREVAN.Events;
using UnityEngine;
using Newtonsoft.Json;

namespace BRIREVAN.Players.Zen {
	/// <summary>
	/// Player.
	/// </summary>
	public class Player : BRIREVAN.Players.Player {
		/// <summary>
		/// Initializes a new instance of the <see cref="BRIREVAN.Players.Zen.Player"/> class.
		/// </summary>
		public Player() {
		}

		/// <summary>
		/// Reset this instance.
		/// </summary>
		public override void Reset() {

		}
	}
}
