namespace BRIREVAN.Boards
{
    /// <summary>
    /// States a board passes through; every change is announced with a BoardStateEvent.
    /// </summary>
    public enum BoardState
    {
        None,
        Ready,
        Select,
        Move,
        Resolved,
        Fill,
        Filling,
        LevelBonus,
        LevelBonusDone,
        LevelUp,
        LevelUpDone,
        LevelingUp,
        NewLevel,
        GameOver
    }
}
