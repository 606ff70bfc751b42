/*
 * Plays the clip once when the board reports game over. This listener is added on top of the base
 * subscriptions and removed along with them.
 */
using BRIREVAN.Events;

namespace BRIREVAN.Audio.Shared
{
    // Subclasses TrackHandler:
    public class GameOverClip : TrackHandler
    {
        public override void SubscribeEvents()
        {
            base.SubscribeEvents();

            Events.AddListener<BoardGameOverEvent>(OnBoardGameOver);
        }

        public override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            Events.RemoveListener<BoardGameOverEvent>(OnBoardGameOver);
        }
		#region Private Methods

        // Called by BoardGameOverEvent events.
        private void OnBoardGameOver(BoardGameOverEvent e)
        {
            PlayOnce();
        }
		#endregion

    }
}
