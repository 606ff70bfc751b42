using System;
using System.Collections.Generic;

using BRIREVAN.Levels;
using BRIREVAN.Players;

namespace BRIREVAN.Campaigns
{
    /// <summary>
    /// A campaign as the game manager, boards and events see it: its levels, its players and the
    /// current turn. It is saved and restored as part of the game json and disposed when replaced.
    /// </summary>
    public interface ICampaign : IJsonSerializable, IDisposable
    {
        /// <summary>
        /// The campaign id, e.g. "C1".
        /// </summary>
        string Id { get; }

        /// <summary>
        /// The scene the campaign is played in.
        /// </summary>
        string Scene { get; }

        /// <summary>
        /// The number of campaigns offered; above one the new game menu is shown.
        /// </summary>
        int CampaignCount { get; }

        /// <summary>
        /// All levels of the campaign.
        /// </summary>
        List<ILevel> Levels { get; }

        /// <summary>
        /// The level being played.
        /// </summary>
        ILevel Level { get; }

        /// <summary>
        /// All players of the campaign.
        /// </summary>
        List<IPlayer> Players { get; }

        /// <summary>
        /// The player whose turn it is.
        /// </summary>
        IPlayer Player { get; }

        /// <summary>
        /// Makes the level with the given id the current one and returns its id.
        /// </summary>
        string GotoLevelId(string id);

        /// <summary>
        /// Makes the level at the 1-based index within the levels of a kind the current one and
        /// returns the index reached.
        /// </summary>
        int GotoLevelIndex(int index, LevelKind kind = LevelKind.Campaign);
    }
}
