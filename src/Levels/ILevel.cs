/*
 * Describes a level. It covers identity and number, kind and difficulty, play counters, layout and
 * caption text, a leaderboard ID, spawn points, a set of named shuffle bags, and the seed state
 * with its random generator. It also inherits IJsonSerializable and IResetable, so every level can
 * be written to JSON and reset.
 */
using System.Collections.Generic;

using BRIREVAN.Random;

namespace BRIREVAN.Levels
{
    /// <summary>
    /// Classes defining levels for a game.
    /// </summary>
    public interface ILevel : IJsonSerializable, IResetable
    {
        string Id
        {
            get;
            set;
        }

		int Number
		{
			get;
			set;
		}

        /// <summary>
        /// Kind takes one of the LevelKind values Campaign, Daily, Workshop or Tutorial.
        /// </summary>
        LevelKind Kind
        {
            get;
            set;
        }

        int Turn
        {
            get;
            set;
        }

        int MagicSquaresPerLevel
        {
            get;
            set;
        }

        int Matches
        {
            get;
            set;
        }

        int MagicSquares
        {
            get;
            set;
        }

        /// <summary>
        /// IsLevelUp has no setter here, so callers can read it but cannot assign it through this
        /// interface.
        /// </summary>
        bool IsLevelUp
        {
            get;
        }

        string Layout
        {
            get;
            set;
        }

        string Caption
        {
            get;
            set;
        }

        int DesignScore
        {
            get;
            set;
        }

        LevelDifficulty LevelDifficulty
        {
            get;
            set;
        }

        string LeaderboardId
        {
            get;
            set;
        }

		// spawn points

		List<ISpawnPoint> SpawnPoints
		{
			// Each ISpawnPoint carries both a ShuffleBag and a ShuffleBagId, so a point can refer
			// to its bag directly or by ID.
			get;
			set;
		}

        // every shuffle bag per spawn point

        ShuffleBag ShuffleBagNorth
        {
            get;
            set;
        }

        /// <summary>
        /// The four plain compass bags come first. The bags after them pair a compass side with a
        /// two-letter suffix, and those names are kept as written.
        /// </summary>
        ShuffleBag ShuffleBagSouth
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagEast
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagWest
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagNorthLL
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagSouthLL
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagEastTT
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagWestTT
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagNorthCL
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagSouthCL
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagEastCT
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagWestCT
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagNorthCR
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagSouthCR
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagEastCB
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagWestCB
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagNorthRR
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagSouthRR
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagEastBB
        {
            get;
            set;
        }

        ShuffleBag ShuffleBagWestBB
        {
            get;
            set;
        }

        string Seed
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike Seed, PreviousSeed has no setter, so only the implementing class can change it.
        /// </summary>
        string PreviousSeed
        {
            get;
        }

        /// <summary>
        /// ISeedCollection holds SeedMetadata entries and offers Contains, Next and Random for
        /// picking seeds by string.
        /// </summary>
        ISeedCollection Seeds
        {
            get;
            set;
        }

        /// <summary>
        /// Prng is an IRandom, which can be seeded from a long or a hex string and yields doubles
        /// or long values in a range.
        /// </summary>
        IRandom Prng
        {
            get;
            set;
        }

		/// <summary>
		/// A single ShuffleBag and a ShuffleBags list sit alongside the named bags; the interface
		/// itself does not tie them together.
		/// </summary>
		ShuffleBag ShuffleBag
		{
			get;
			set;
		}

		List<ShuffleBag> ShuffleBags
		{
			get;
			set;
		}
    }
}
