namespace BRIREVAN.Boards
{
    /// <summary>
    /// Segment of a board edge a stack feeds, as the level's shuffle bags are named: left, centre
    /// left, centre right and right on the north and south edges; top, centre top, centre bottom
    /// and bottom on the east and west edges.
    /// </summary>
    public enum BoardStackSegment
    {
        None,
        LL,
        CL,
        CR,
        RR,
        TT,
        CT,
        CB,
        BB
    }
}
