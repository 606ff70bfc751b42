/*
 * Plays the clip at once, without beat sync, when the board reports a magic square, and requests a
 * stop after one clip length. The stop fades out when fadeOutTime is above zero.
 */
using BRIREVAN.Events;

namespace BRIREVAN.Audio.Shared
{
    // Subclasses TrackHandler:
    public class MagicSquareClip : TrackHandler
    {
        public override void SubscribeEvents()
        {
            base.SubscribeEvents();

            Events.AddListener<BoardMagicSquareEvent>(OnBoardMagicSquare);
        }

        public override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            Events.RemoveListener<BoardMagicSquareEvent>(OnBoardMagicSquare);
        }
        #region Private Methods

        // Called by BoardMagicSquareEvent events.
        private void OnBoardMagicSquare(BoardMagicSquareEvent e)
        {
            Play(false, Audio.clip.length);
        }
		#endregion
    }
}
