/*
 * In Normal mode, a level-up or game-over waits up to levelUpDelay, then tweens this transform's
 * local position over 2 seconds to the portrait or landscape target chosen from the current screen
 * size.
 */
namespace BRIREVAN.Boards
{
    using System.Collections;
    using DG.Tweening;
    using UnityEngine;

    using BRIREVAN.Events;
    using BRIREVAN.Extensions;

    public class BoardLevelUp : EventHandler
    {
        public Vector3 landscapeBoardPosition;
        public Vector3 portraitBoardPosition;
        public bool IsVertical { get { return GetIsVertical(); } }
        /// <summary>
        /// Seconds passed to WaitAtMost before the board moves.
        /// </summary>
        public float levelUpDelay = 3.0f;

        public override void SubscribeEvents()
        {
            Events.AddListener<BoardLevelUpEvent>(OnBoardLevelUp);
            Events.AddListener<BoardGameOverEvent>(OnBoardGameOver);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<BoardLevelUpEvent>(OnBoardLevelUp);
            Events.RemoveListener<BoardGameOverEvent>(OnBoardGameOver);
        }

        protected virtual void OnBoardLevelUp(BoardLevelUpEvent e)
        {
            // Outside Normal mode the board stays where it is.
            if (!ApplicationManager<GameManager>.ValidateMode(ApplicationMode.Normal, this)) { return; }
            StartCoroutine(AnimateLevelUpScreen());
        }

        protected virtual void OnBoardGameOver(BoardGameOverEvent e)
        {
            if (!ApplicationManager<GameManager>.ValidateMode(ApplicationMode.Normal, this)) { return; }
            StartCoroutine(AnimateLevelUpScreen());
        }

        protected virtual IEnumerator AnimateLevelUpScreen()
        {
            yield return StartCoroutine(levelUpDelay.WaitAtMost());

            // aspect ratio check
            Vector3 boardPosition;
            // Portrait means width less than height; for example, 1080x1920 picks
            // portraitBoardPosition, while a square screen counts as landscape.
            if (IsVertical) 
            {
                boardPosition = portraitBoardPosition;
            }
            else
            {
                boardPosition = landscapeBoardPosition;
            }

            // The DOTween tween's WaitForCompletion keeps the coroutine alive until the move
            // finishes.
            yield return transform.DOLocalMove(boardPosition, 2.0f).WaitForCompletion();
        }

        private bool GetIsVertical()
        {
            return Screen.width < Screen.height;
        }
    }
}
