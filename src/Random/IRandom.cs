using System;

namespace BRIREVAN.Random
{
    /// <summary>
    /// This is a common interface for pseudo random number generators.
    /// </summary>
    public interface IRandom
    {
        /// <summary>
        /// Gets the seed if the implementing PRNG supports it.
        /// </summary>
        /// <returns>The seed.</returns>
        long Seed();

		/// <summary>
		/// Sets a seed if the implementing PRNG supports it.
		/// </summary>
		/// <returns>Returns with the <see cref="BRIREVAN.Random.IRandom.Seed()"/> value.</returns>
		/// <param name="s">S.</param>
		long Seed(long s);

        /// <summary>
        /// Sets a hex seed if the implementing PRNG supports it.
        /// </summary>
        /// <returns>The seed with a hec formatted string.</returns>
        long Seed(string hexSeed);

		/// <summary>
		/// Returns a random double between [0.0f and 1.0)
		/// </summary>
		/// <returns>The random.</returns>
		double Random();

        /// <summary>
        /// Returns an integer between min and max - 1,
        /// or Min when max equals Min for range between values.
        /// </summary>
        /// <returns>The random.</returns>
        /// <param name="min">Minimum.</param>
        /// <param name="max">Maximum.</param>
        long Random(long min, long max);
    }
}
