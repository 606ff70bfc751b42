using UnityEngine;

namespace BRIREVAN.Random {
	/// <summary>
	/// Seed metadata.
	/// </summary>
	[FullSerializer.fsObject(MemberSerialization = FullSerializer.fsMemberSerialization.Default)]
	public class SeedMetadata {
		/// <summary>
		/// One seed string with the play statistics kept for it. SeedCollection creates seeds as
		/// uppercase hex and matches them as exact strings, so an override of GetSeed or SetSeed
		/// has to keep that form.
		/// </summary>
		private string seed;
	
		/// <summary>
		/// Gets or sets the seed.
		/// </summary>
		/// <value>The seed.</value>
		[FullSerializer.fsProperty]
		public string Seed { get { return GetSeed(); } set { SetSeed(value); } }
		
		/// <summary>
		/// Gets or sets the score average.
		/// </summary>
		/// <value>The score average.</value>
		[FullSerializer.fsProperty]
		public int ScoreAverage { get; set; }
		
		/// <summary>
		/// Gets or sets the score max.
		/// </summary>
		/// <value>The score max.</value>
		[FullSerializer.fsProperty]
		public int ScoreMax { get; set; }
		
		/// <summary>
		/// Gets or sets the cascade max.
		/// </summary>
		/// <value>The cascade max.</value>
		[FullSerializer.fsProperty]
		public int CascadeMax { get; set; }
		
		/// <summary>
		/// Gets or sets the level ups.
		/// </summary>
		/// <value>The level ups.</value>
		[FullSerializer.fsProperty]
		public int LevelUps { get; set; }
		
		/// <summary>
		/// Gets or sets the turns average.
		/// </summary>
		/// <value>The turns average.</value>
		[FullSerializer.fsProperty]
		public int TurnsAverage { get; set; }
		
		/// <summary>
		/// Gets or sets the gameo count.
		/// </summary>
		/// <value>The count.</value>
		[FullSerializer.fsProperty]
		public int GameoCount { get; set; }
		
		/// <summary>
		/// Gets or sets the bad seed cause.
		/// </summary>
		/// <value>The bad seed cause.</value>
		[FullSerializer.fsProperty]
		public string BadSeedCause { get; set; }
		
		/// <summary>
		/// Gets or sets the moves list level up.
		/// </summary>
		/// <value>The moves list level up.</value>
		[FullSerializer.fsProperty]
		public string MovesListLevelUp { get; set; }
		
		/// <summary>
		/// Gets or sets the moves list cascade.
		/// </summary>
		/// <value>The moves list cascade.</value>
		[FullSerializer.fsProperty]
		public string MovesListCascade { get; set; }

		/// <summary>
		/// Gets the seed.
		/// </summary>
		protected virtual string GetSeed() {
			return seed;
		}

		/// <summary>
		/// Sets the seed.
		/// </summary>
		/// <param name="value">Value.</param>
		protected virtual void SetSeed(string value) {
			seed = value;
		}

	    /// <summary>
	    /// Returns a <see cref="System.String"/> that represents the current <see cref="BRIREVAN.Random.SeedMetadata"/>.
	    /// </summary>
	    /// <returns>A <see cref="System.String"/> that represents the current <see cref="BRIREVAN.Random.SeedMetadata"/>.</returns>
	    public override string ToString() {
	        // Only Seed and ScoreAverage appear here. The other statistics are left out of the
	        // text.
	        return string.Format("{0}, Seed {1}, ScoreAverage {2}", base.ToString(), Seed, ScoreAverage);
	    }
	}
}
