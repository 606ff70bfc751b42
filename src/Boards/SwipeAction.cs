namespace BRIREVAN.Boards
{
    /// <summary>
    /// What the last swipe asked for: nothing, or to advance the board phase (for example to fill
    /// in the swiped direction).
    /// </summary>
    public enum SwipeAction
    {
        None,
        AdvancePhase
    }
}
