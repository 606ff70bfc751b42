namespace BRIREVAN.Boards
{
    /// <summary>
    /// Axis of a line of keys: a File shares one column, a Rank shares one row.
    /// </summary>
    public enum BoardAxis
    {
        File,
        Rank
    }
}
