/*
 * Describes one leaderboard entry as a contract. It covers the IDs that tie the entry to a
 * leaderboard and a user, its rank, value and date, a link to a recording, and conversion to and
 * from JSON text.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms.Impl;

namespace BRIREVAN.Leaderboards
{
    /// <summary>
    /// Classes that define a generic score.
    /// </summary>
    public interface ILeaderboardScore
    {
        string ID
        {
            get;
            set;
        }

        string LeaderboardID
        {
            get;
            set;
        }

        string UserID
        {
            get;
            set;
        }

        int Rank
        {
            get;
            set;
        }

        long Value
        {
            get;
            set;
        }

        string FormattedValue
        {
            get;
            set;
        }

        DateTime Date
        {
            get;
            set;
        }

        /// <summary>
        /// HasRecording and FilenameRecording are read-only in this contract, so callers cannot set
        /// them through it.
        /// </summary>
        bool HasRecording { get; }
        string FilenameRecording { get; }

        ulong HandleUGC
        {
            get;
            set;
        }

        List<int> Details
        {
            get;
            set;
        }

        int Version
        {
            get;
        }

        /// <summary>
        /// Flags uses a [Flags] enum whose only member is None.
        /// </summary>
        LeaderboardScoreFlags Flags { get; }
        int Moves { get; }
        int Stars { get; }

        string UserName { get; }

        /// <summary>
        /// Score() returns the Unity SocialPlatforms Score type imported above.
        /// </summary>
        Score Score();
        string Serialize(bool prettyPrint = true);
        /// <summary>
        /// Deserialize returns a bool, so callers should check it before relying on the fields.
        /// </summary>
        bool Deserialize(string json);
    }
}
