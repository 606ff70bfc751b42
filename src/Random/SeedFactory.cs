using System;
using System.Collections.Generic;
using BRIREVAN.Events;
using BRIREVAN.Serializers;
using UnityEngine;

namespace BRIREVAN.Random {
	/// <summary>
	/// Seed factory.
	/// </summary>
	public static class SeedFactory {
		/// <summary>
		/// The seeds.
		/// </summary>
		static SeedCollection seeds = null;

		/// <summary>
		/// Create this instance.
		/// </summary>
		public static SeedCollection Create() {
			return Create(Products.Product.ProductCode);
		}

		/// <summary>
		/// Create the specified Code.
		/// </summary>
		/// <param name="Code">Code.</param>
		public static SeedCollection Create(ProductCode code) {
			// The collection is cached for the process. After the first call the code argument is
			// ignored until Clear().
			if (seeds == null) {
				string separator = "/";
				string folder;

				List<string> result = new List<string>();
				result.Add(code.ToString());
				result.Add("seeds");
				// e.g. ProductCode.Zen gives "Zen/seeds".
				folder = string.Join(separator, result.ToArray());

				switch (code) {
					case ProductCode.Core:
					case ProductCode.Booby:
					case ProductCode.Zen:
						seeds = JsonIO.LoadFromResource<SeedCollection>(folder);
						break;
					
					case ProductCode.Jugo:
					case ProductCode.Poker:
					case ProductCode.Puz:
						seeds = new SeedCollection();
						break;

					default:
						Log.Error(string.Format("SeedCollection.Create(code: {0}) unknown ProductCode. Creating default SeedCollection.", code));
						seeds = new SeedCollection();
						break;
				}
			}

			return seeds;
		}

		/// <summary>
		/// Clear this instance.
		/// </summary>
		public static void Clear() {
			seeds = null;
		}

		/// <summary>
		/// Seeds from date.
		/// </summary>
		/// <returns>The from date.</returns>
		/// <param name="date">Date.</param>
		public static string SeedFromDate(DateTime date, int offset = 0) {
			DateTime epoch = new DateTime(1970,1,1);
			// Whole days since 1970-01-01, so every time within one day shares a seed. offset
			// shifts the result by whole days.
			long days = (long)(date - epoch).TotalDays + offset;
			// e.g. days = 2: 2 × 16807 = 33614, which scaled into 10000..2000000000 gives 41305,
			// returned as "A159".
			long seed = ParkerMiller.Random(days, 10000, 2000000000);
			return seed.ToString("X");
		}
	}
}
