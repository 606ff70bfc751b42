/*
 * Plays the clip at once, without beat sync, when the board reports a level-up, and requests a
 * stop after one clip length. The stop fades out when fadeOutTime is above zero.
 */
using BRIREVAN.Events;

namespace BRIREVAN.Audio.Shared
{
    // Subclasses TrackHandler:
    public class LevelUpClip : TrackHandler
    {
        public override void SubscribeEvents()
        {
            base.SubscribeEvents();

            Events.AddListener<BoardLevelUpEvent>(OnBoardLevelUp);
        }

        public override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            Events.RemoveListener<BoardLevelUpEvent>(OnBoardLevelUp);
        }
        #region Private Methods

        // Called by BoardLevelUpEvent events.
        private void OnBoardLevelUp(BoardLevelUpEvent e)
        {
            Play(false, Audio.clip.length);
        }
		#endregion
    }
}
