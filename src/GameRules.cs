namespace BRIREVAN
{
    /// <summary>
    /// Rule flags a campaign gives its board.
    /// </summary>
    [System.Flags]
    public enum GameRules
    {
        None = 0,
        /// <summary>
        /// Only moves that the board accepts as valid are played; others are refused.
        /// </summary>
        MoveValidation = 1 << 0,
        /// <summary>
        /// Tokens can be picked up only inside the match region.
        /// </summary>
        SwapInMatchAreaOnly = 1 << 1,
        /// <summary>
        /// Matched regions stay highlighted on the board.
        /// </summary>
        HighlightMatchingRegion = 1 << 2,
        /// <summary>
        /// Turn by turn: one round of matches is resolved per move, with no cascade.
        /// </summary>
        ManualSelection = 1 << 3,
        /// <summary>
        /// The board waits for the player to choose the fill direction.
        /// </summary>
        ManualFill = 1 << 4,
        /// <summary>
        /// Every player gets a copy of the same hole card.
        /// </summary>
        SharedHoleCard = 1 << 5
    }
}
