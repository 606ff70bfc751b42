namespace BRIREVAN.Boards
{
    /// <summary>
    /// What AdvancePhase does next: nothing, finish a move or selection, fill after a
    /// resolution, or go to the next level.
    /// </summary>
    public enum BoardPhase
    {
        None,
        Move,
        Select,
        Resolve,
        LevelUp
    }
}
