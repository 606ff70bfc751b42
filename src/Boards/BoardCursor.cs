namespace BRIREVAN.Boards
{
    /// <summary>
    /// The keyboard and controller cursor of a board: the tile it points at and whether it is
    /// shown.
    /// </summary>
    public class BoardCursor
    {
        public BoardCursor()
        {
            Coordinate = new Coordinate();
        }

        public Coordinate Coordinate { get; set; }

        public bool Visible { get; set; }
    }
}
