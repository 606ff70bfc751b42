using System;
using System.Collections;
using System.Collections.Generic;


namespace BRIREVAN.Controllers.Game
{
    /// <summary>
    /// Defines controllers responsible for starting a new game.
    /// From flipping through a menu to walking through a maze and more,
    /// game controllers define the rules for a new game.
    /// </summary>
    public interface IGameController : IJsonSerializable, IResetable
    {
        /// <summary>
        /// Randomizes the controller.
        /// </summary>
        void Randomize();

        /// <summary>
        /// Gotos the level index.
        /// </summary>
        /// <returns>The level index.</returns>
        /// <param name="index">Index.</param>
        IEnumerator GotoLevelIndex(int index);

		/// <summary>
		/// Gotos the level identifier.
		/// </summary>
		/// <returns>The level identifier.</returns>
		/// <param name="id">Identifier.</param>
		IEnumerator GotoLevelId(string id);
    }
}
