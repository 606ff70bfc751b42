/*
 * Plays the clip for one clip length when the board reports an invalid move whose destination is
 * occupied.
 */
using BRIREVAN.Events;

namespace BRIREVAN.Audio.Shared
{
    // Subclasses TrackHandler:
    public class InvalidMoveClip : TrackHandler
    {
        public override void SubscribeEvents()
        {
            base.SubscribeEvents();

            Events.AddListener<BoardInvalidMoveEvent>(OnBoardInvalidMove);
        }

        public override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            Events.RemoveListener<BoardInvalidMoveEvent>(OnBoardInvalidMove);
        }
        #region Private Methods

        // Called by BoardInvalidMoveEvent events.
        private void OnBoardInvalidMove(BoardInvalidMoveEvent e)
        {
            // Only moves whose destination key already holds a token make a sound; other invalid
            // moves stay silent.
            if (e.Board.Tokens.ContainsKey(e.To.Key))
            {
                Play(false, Audio.clip.length);
            }
        }
		#endregion
    }
}
