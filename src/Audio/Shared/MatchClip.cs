/*
 * Plays the clip at once, without beat sync, when the board reports a match, and requests a stop
 * after one clip length.
 */
using BRIREVAN.Events;

namespace BRIREVAN.Audio.Shared
{
    // Subclasses TrackHandler:
    public class MatchClip : TrackHandler
    {
        public override void SubscribeEvents()
        {
            base.SubscribeEvents();

            Events.AddListener<BoardMatchEvent>(OnBoardMatch);
        }

        public override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            Events.RemoveListener<BoardMatchEvent>(OnBoardMatch);
        }
        #region Private Methods

        // Called by BoardMatchEvent events.
        private void OnBoardMatch(BoardMatchEvent e)
        {
            Play(false, Audio.clip.length);
        }
		#endregion
    }
}
