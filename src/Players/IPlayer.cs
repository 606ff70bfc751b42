/*
 * Describes a player by ID, name, score, match count and kind. Disposal, JSON serialization,
 * reset, coloring and event handling come from the inherited interfaces. Initialize takes
 * PlayerMetadata.
 */
using System;

using BRIREVAN.Colors;
using BRIREVAN.Events;

namespace BRIREVAN.Players
{
    /// <summary>
    /// Defines player behavior.
    /// </summary>
    public interface IPlayer : IDisposable, IJsonSerializable, IResetable, IColorable, IEventHandler
    {
        #region Properties

        string Id
        {
            get;
            set;
        }

        string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Score and Matches both have setters, so any code holding this interface can change them.
        /// </summary>
        int Score
        {
            get;
            set;
        }

        int Matches
        {
            get;
            set;
        }

        PlayerKind Kind
        {
            get;
            set;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initialize this instance with this metadata.
        /// </summary>
        /// <param name="metadata">Metadata.</param>
        void Initialize(PlayerMetadata metadata);

        #endregion Methods
    }
}
