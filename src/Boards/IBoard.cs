using System.Collections.Generic;
using BRIREVAN.Controllers.Game;
using BRIREVAN.Tokens;

namespace BRIREVAN.Boards
{
    /// <summary>
    /// A board as events, scenes and HUDs see it. Tokens are keyed "x:y" (column:row).
    /// </summary>
    public interface IBoard : IGameController
    {
        /// <summary>
        /// Setting it raises BoardStateEvent.
        /// </summary>
        BoardState State { get; set; }

        BoardPhase Phase { get; }

        /// <summary>
        /// True once a move has been played on this layout.
        /// </summary>
        bool Moved { get; }

        SwipeAction SwipeAction { get; }

        Compass SwipeDirection { get; }

        bool EditorMode { get; }

        BoardCursor Cursor { get; }

        Dictionary<string, Token> Tokens { get; }

        /// <summary>
        /// Every valid move, each a list [from, to].
        /// </summary>
        List<List<Coordinate>> Moves { get; }

        List<string> ActiveTiles { get; }

        List<string> MoveRegion { get; }

        List<string> MatchRegion { get; }

        BoardMove ValidMove(Coordinate from, Coordinate to);

        BoardAxis MatchAxis(List<string> keys);

        Coordinate CoordinateAt(Token token);

        Coordinate CoordinateAt(Coordinate coordinate, Compass direction, int distance = 1);

        void SelectedCoordinate(Coordinate coordinate);

        void PulseToken(Coordinate coordinate, TokenPulseKind kind);
    }
}
