namespace BRIREVAN.Boards
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    using BRIREVAN.Animations;
    using BRIREVAN.Events;
    using BRIREVAN.Tips;

    /// <summary>
    /// Animate the attached button gameObject (typically the ? hint button)
    /// when auto-tips exist but have not yet been displayed.
    /// </summary>
    public class BoardHintButton : EventHandler
    {
        public Image buttonImage;

        private bool stopAnimation = false;

        public override void SubscribeEvents()
        {
            Events.AddListener<AnimateTipButtonCommandEvent>(OnAnimateTipButtonCommand);
            Events.AddListener<BoardHintRequestEvent>(OnBoardHintRequest);
            Events.AddListener<MoveEndEvent>(OnMoveEnd);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<AnimateTipButtonCommandEvent>(OnAnimateTipButtonCommand);
            Events.RemoveListener<BoardHintRequestEvent>(OnBoardHintRequest);
            Events.RemoveListener<MoveEndEvent>(OnMoveEnd);
        }

        /// <summary>
        /// Stop animation at end of move.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnMoveEnd(MoveEndEvent e)
        {
            stopAnimation = true;
        }

        /// <summary>
        /// Stop animation when a tip is shown or a hint animation plays.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnBoardHintRequest(BoardHintRequestEvent e)
        {
            // Only unhandled requests stop the pulse, i.e. the player asking for a hint, not the
            // completion notice.
            if(!e.Handled) { stopAnimation = true; }
        }

        /// <summary>
        /// Trigger tip button animation here.
        /// </summary>
        /// <param name="e"></param>
        private void OnAnimateTipButtonCommand(AnimateTipButtonCommandEvent e)
        {
            // The handled copy raised below is ignored here, so one command starts one pulse loop.
            if(!e.Handled)
            {
                StartCoroutine(AnimateButton());
                Events.Raise(new AnimateTipButtonCommandEvent() { Handled = true });
            }
        }

        protected virtual IEnumerator AnimateButton()
        {
            // Cleared at start so a stop flag left from an earlier move does not end this loop at
            // once.
            stopAnimation = false;

            Vector3 fromScale = new Vector3(0.8f, 0.8f, 0.8f);
            Vector3 toScale = Vector3.one;

            // One full pulse lasts 1.5 seconds, 0.75 to grow and 0.75 to shrink.
            float duration = 1.5f / 2;

            if (buttonImage == null)
            {
                Log.Error(string.Format("BoardHintButton.AnimateButton() button image not assigned. Exiting animation."));
                yield break;
            }

            buttonImage.gameObject.SetActive(true);

            // The flag is checked only between half-pulses, so the button hides up to 0.75 seconds
            // after a stop.
            while(!stopAnimation)
            {
                yield return StartCoroutine(AutoMotion.Auto.ScaleTo(buttonImage.transform, toScale, duration));
                yield return StartCoroutine(AutoMotion.Auto.ScaleTo(buttonImage.transform, fromScale, duration));
            }

            // The button is visible only while pulsing.
            buttonImage.gameObject.SetActive(false);
        }
    }
}
