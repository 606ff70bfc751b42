using System;

namespace BRIREVAN.Players.Jugo
{
    /// <summary>
    /// Classes defining the types of stats a Jugo player can have.
    /// </summary>
    [Flags]
    public enum PlayerStats
    {
        None =     0,
        /// <summary>
        /// Each stat is its own bit, so a player can hold several at once.
        /// </summary>
        CherryPi = 1 << 0,
        BlueberryPi = 1 << 1,
        LemonPi = 1 << 2,

        TrailedJugo = 1 << 3,
        Sacrifice = 1 << 4,
		Grab = 1 << 5,
		Jump = 1 << 6
	}
}
