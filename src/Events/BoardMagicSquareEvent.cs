namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when a magic square is made on the board.
    /// </summary>
    public class BoardMagicSquareEvent : Event
    {
    }
}
