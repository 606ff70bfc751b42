using System;
using System.Collections.Generic;
using BRIREVAN.Events;
using BRIREVAN.Serializers;
using UnityEngine;

namespace BRIREVAN.Random {
	/// <summary>
	/// Seed collection.
	/// </summary>
	[FullSerializer.fsObject(MemberSerialization = FullSerializer.fsMemberSerialization.Default)]
	public class SeedCollection : ISeedCollection {
		/// <summary>
		/// Initializes a new instance of the <see cref="BRIREVAN.Random.SeedCollection"/> class.
		/// </summary>
		public SeedCollection() {
			Seeds = new List<SeedMetadata>();
		}

		/// <summary>
		/// Gets or sets the seed.
		/// </summary>
		/// <value>The seed.</value>
		[FullSerializer.fsProperty]
		public List<SeedMetadata> Seeds { get; set; }
		
		/// <summary>
		/// Gets the random seed.
		/// </summary>
		protected SeedMetadata RandomSeed { get { return GetRandomSeed(); } }

		/// <summary>
		/// Contains the specified seed.
		/// </summary>
		/// <param name="seed">Seed.</param>
		public bool Contains(string seed) {
			// Exact string match, so case matters: "a159" does not match "A159". With duplicates,
			// the first match wins.
			int index = Seeds.FindIndex(delegate(SeedMetadata s) { 
				return s.Seed == seed;
			});

			return index >= 0;
		}

		/// <summary>
		/// Next the specified seed.
		/// </summary>
		/// <param name="seed">Seed.</param>
		public SeedMetadata Next(string seed) {
			int index = Seeds.FindIndex(delegate(SeedMetadata s) { 
				return s.Seed == seed;
			});

			// Wraps from the last seed back to the first. A single seed returns itself.
			if (index >= 0) {
				index++;

				if (index >= Seeds.Count) {
					index = 0;
				}

				return Seeds[index];
			}
			else {
				// An unknown seed gets a random one instead of an error.
				Log.Warning(string.Format("SeedCollection.Next(seed: {0}) didn't find seed, generating a random seed", seed));
				return Random();
			}
		}

		/// <summary>
		/// Random this instance.
		/// </summary>
		public SeedMetadata Random() {
			// An empty list yields a new seed on each call, and that seed is not added to Seeds.
			if (Seeds.Count < 1) {
				return RandomSeed;
			}
			else {
				// The int overload excludes max, so index falls in 0..Count-1.
				int index = UnityEngine.Random.Range(0, Seeds.Count);

				if (index >= Seeds.Count) {
					index = Seeds.Count - 1;
				}

				return Seeds[index];
			}
		}

		/// <summary>
		/// Gets the random seed.
		/// </summary>
		/// <returns>The random seed.</returns>
		protected virtual SeedMetadata GetRandomSeed() {
			SeedMetadata result = new SeedMetadata();
			// 0x10000..0xFFFFF is 65536..1048575. Range excludes max, so the seed is always five
			// uppercase hex digits, from 10000 to FFFFE.
			int min = int.Parse("10000", System.Globalization.NumberStyles.HexNumber);
			int max = int.Parse("FFFFF", System.Globalization.NumberStyles.HexNumber);
			int intSeed = UnityEngine.Random.Range (min, max);
			result.Seed = intSeed.ToString("X");
			return result;
		}

	    /// <summary>
	    /// Returns a <see cref="System.String"/> that represents the current <see cref="BRIREVAN.Random.SeedCollection"/>.
	    /// </summary>
	    /// <returns>A <see cref="System.String"/> that represents the current <see cref="BRIREVAN.Random.SeedCollection"/>.</returns>
	    public override string ToString() {
	        return string.Format("{0}, Seeds.Count={1}", base.ToString(), Seeds.Count);
	    }
	}
}
