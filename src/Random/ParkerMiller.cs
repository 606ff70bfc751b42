using System;
using System.Globalization;

namespace BRIREVAN.Random {
	/// <summary>
	/// Prng.
	/// </summary>
	public class ParkerMiller : IRandom {
	    /// <summary>
	    /// Generator state, 1 by default. Hex seeds are read without a "0x" prefix, which HexNumber
	    /// rejects.
	    /// </summary>
	    private long seed;

	    /// <summary>
	    /// Initializes a new instance of the <see cref="BRIREVAN.Random.ParkerMiller"/> class.
	    /// </summary>
	    public ParkerMiller() {
	        this.seed = 1;
	    }

	    /// <summary>
	    /// Initializes a new instance of the <see cref="BRIREVAN.Random.ParkerMiller"/> class.
	    /// </summary>
	    /// <param name="hexSeed">Hex seed.</param>
	    public ParkerMiller(string hexSeed) {
	        // e.g. "A159" parses to 41305.
	        this.seed = long.Parse(hexSeed, NumberStyles.HexNumber);
	    }

	    /// <summary>
	    /// Initializes a new instance of the <see cref="BRIREVAN.Random.ParkerMiller"/> class.
	    /// </summary>
	    /// <param name="intSeed">Int seed.</param>
	    public ParkerMiller(long intSeed) {
	        this.seed = intSeed;
	    }

	    /// <summary>
	    /// Seed this instance.
	    /// </summary>
	    public long Seed() {
	        return this.seed;
	    }

	    /// <summary>
	    /// Seed the specified s.
	    /// </summary>
	    /// <param name="s">S.</param>
	    public long Seed(long s) {
	        this.seed = s;
	        return this.seed;
	    }

	    /// <summary>
	    /// Seed the specified hexSeed.
	    /// </summary>
	    /// <param name="hexSeed">Hex seed.</param>
	    public long Seed(string hexSeed) {
	        this.seed = long.Parse(hexSeed, NumberStyles.HexNumber);
	        return this.seed;
	    }

	    /// <summary>
	    /// Random this instance.
	    /// </summary>
	    public double Random() {
	        this.seed = generate(this.seed);
	        // For a seed between 1 and 2^31−2, the state stays in that range, so the value falls
	        // in (0, 1). e.g. seed 1 becomes 16807, which gives about 0.0000078.
	        return (double)this.seed / (double)Int32.MaxValue;
	    }

	    /// <summary>
	    /// Random the specified min and max.
	    /// </summary>
	    /// <param name="min">Min.</param>
	    /// <param name="max">Max.</param>
	    public long Random(long min, long max) {
	        this.seed = generate(this.seed);
	        double value = (double)this.seed / Int32.MaxValue;
	        // Rounds to the nearest integer, so both min and max can come back. e.g. min 0, max 9
	        // and value 0.5 give floor(4.5 + 0.5) = 5.
	        return (long)Math.Floor(min + ((max - min) * value) + 0.5);
	    }

	    /// <summary>
	    /// Random the specified seed, min and max.
	    /// </summary>
	    /// <param name="seed">Seed.</param>
	    /// <param name="min">Min.</param>
	    /// <param name="max">Max.</param>
	    public static long Random(long seed, long min, long max) {
	        // Touches no instance state, so the same seed always gives the same result.
	        long value = generate(seed);
	        double normalizedValue = (double)value / (double)Int32.MaxValue;
	        return (long)Math.Floor(min + ((max - min) * normalizedValue) + 0.5);
	    }

	    /// <summary>
	    /// Generate the specified x.
	    /// </summary>
	    /// <param name="x">The x coordinate.</param>
	    private static long generate(long x) {
	        // 16807 is 7^5 and 2147483647 is 2^31−1. For x below the modulus the product stays
	        // under 2^46, inside long.
	        return x * 16807 % 2147483647;
	    }

	    /// <summary>
	    /// Returns a <see cref="System.String"/> that represents the current <see cref="BRIREVAN.Random.ParkerMiller"/>.
	    /// </summary>
	    /// <returns>A <see cref="System.String"/> that represents the current <see cref="BRIREVAN.Random.ParkerMiller"/>.</returns>
	    public override string ToString() {
	        // Uppercase hex with no prefix, the same form the string constructor reads back.
	        return this.seed.ToString("X");
	    }
	}
}
