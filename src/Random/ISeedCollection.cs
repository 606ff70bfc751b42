using System.Collections.Generic;
using System;

namespace BRIREVAN.Random
{
	/// <summary>
	/// Interface for a basic collection of string-based seeds.
	/// </summary>
	public interface ISeedCollection
	{
		/// <summary>
		/// The seeds.
		/// </summary>
		/// <value>The seeds.</value>
		List<SeedMetadata> Seeds
		{
			// Seeds holds SeedMetadata, while Contains and Next take a plain string seed. The list
			// is settable and may be replaced whole.
			get;
			set;
		}

		/// <summary>
		/// Whether a seed is contained in this collection or not.		
		/// </summary>
		/// <returns><c>true</c>, if contains was seeded, <c>false</c> otherwise.</returns>
		/// <param name="seed">Seed.</param>
		bool Contains(string seed);

		/// <summary>
		/// Next the specified seed.
		/// </summary>
		/// <returns>The next.</returns>
		/// <param name="seed">Seed.</param>
		SeedMetadata Next(string seed);

		/// <summary>
		/// Random this instance.
		/// </summary>
		/// <returns>The random seed</returns>
		SeedMetadata Random();
	}
}
