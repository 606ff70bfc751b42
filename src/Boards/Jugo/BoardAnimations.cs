using UnityEngine;
using System;
using DG.Tweening;

namespace BRIREVAN.Boards.Jugo
{
	/// <summary>
	/// Board animations.
	/// </summary>
	[Serializable]
	public class BoardAnimations
	{
		/// <summary>
		/// The claw drop (grabber) duration.
		/// </summary>
		public float clawGrabDuration = 1.5f;
		/// <summary>
		/// The claw sacrifice duration.
		/// </summary>
		public float clawSacrificeDuration = 1.5f;
		/// <summary>
		/// The claw shake amount multiplier.
		/// </summary>
		public float clawShakeAmountMultiplier = 0.01f;
		/// <summary>
		/// The claw shake duration multiplier.
		/// </summary>
		public float clawShakeDurationMultiplier = 0.01f;
		/// <summary>
		/// The claw rotate duration multiplier.
		/// </summary>
		public float clawRotateDurationMultiplier = 5f;
	}
}
