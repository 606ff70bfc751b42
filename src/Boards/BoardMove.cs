namespace BRIREVAN.Boards
{
    /// <summary>
    /// The kind of move ValidMove allows between two coordinates; None means refused.
    /// </summary>
    public enum BoardMove
    {
        None,
        Swap
    }
}
