namespace BRIREVAN
{
    /// <summary>
    /// Board directions. Rows grow to the north and columns to the east, so North is row + 1
    /// and East is column + 1.
    /// </summary>
    public enum Compass
    {
        North,
        South,
        East,
        West
    }
}
