/*
 * Opens or closes a help guide beside the board on each unhandled guide command event. Opening
 * shows the guide panel in place of the guide button, widens the left margin and narrows the right
 * one, then queues a rebuild of the board layout; closing reverses all of this. Each enable loads
 * the localized guide text and resets State to Inactive.
 */
using System;
using BRIREVAN.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BRIREVAN.UI;
using BRIREVAN.Events;

namespace BRIREVAN.Boards
{
    public class BoardGuide : Events.EventHandler
    {
        public RectTransform rectTransformBoardLayout;
        public GameObject panelGuide;
        public LayoutElement layoutLeftMargin;
        public LayoutElement layoutRightMargin;
        public GameObject buttonGuide;
        public TMP_Text textGuide;
        /// <summary>
        /// Margin sizes are used for both preferred width and height. Closed gives 160 on both
        /// sides; open gives 320 on the left and 15 on the right.
        /// </summary>
        private int layoutLeftMargionClosed = 160;
        private int layoutLeftMargionOpen = 320;
        private int layoutRightMargionClosed = 160;
        private int layoutRightMargionOpen = 15;
        public ScreenState State { get; set; }

        protected override void OnEnable()
        {
            // State is reset without touching the panel or button objects, so the first command
            // after an enable always opens the guide.
            this.State = ScreenState.Inactive;
            base.OnEnable();

            var text = LocalizedTextIO.Text(LocalizationKey.HelpGuide);
            // If no localized text is found, the text already in the component stays.
            if(text != null)
            {
                this.textGuide.text = text.Text;
            }
        }

        public override void SubscribeEvents()
        {
            this.Events.AddListener<BoardGuideCommandEvent>(this.OnBoardGuideCommand);
        }

        public override void UnsubscribeEvents()
        {
            this.Events.RemoveListener<BoardGuideCommandEvent>(this.OnBoardGuideCommand);
        }

        protected virtual void OnBoardGuideCommand(BoardGuideCommandEvent e)
        {
            if (e.Handled == false)
            {
                if (this.State == ScreenState.Active)
                {
                    this.buttonGuide.SetActive(true);
                    this.panelGuide.SetActive(false);
                    this.State = ScreenState.Inactive;
                    this.layoutLeftMargin.preferredWidth = this.layoutLeftMargionClosed;
                    this.layoutLeftMargin.preferredHeight = this.layoutLeftMargionClosed;
                    this.layoutRightMargin.preferredWidth = this.layoutRightMargionClosed;
                    this.layoutRightMargin.preferredHeight = this.layoutRightMargionClosed;
                    // MarkLayoutForRebuild queues the rebuild for the next layout pass rather than
                    // running it now.
                    LayoutRebuilder.MarkLayoutForRebuild(this.rectTransformBoardLayout);
                }
                else
                {
                    this.buttonGuide.SetActive(false);
                    this.panelGuide.SetActive(true);
                    this.State = ScreenState.Active;
                    this.layoutLeftMargin.preferredWidth = this.layoutLeftMargionOpen;
                    this.layoutLeftMargin.preferredHeight = this.layoutLeftMargionOpen;
                    this.layoutRightMargin.preferredWidth = this.layoutRightMargionOpen;
                    this.layoutRightMargin.preferredHeight = this.layoutRightMargionOpen;
                    LayoutRebuilder.MarkLayoutForRebuild(this.rectTransformBoardLayout);
                }
            }
        }
    }
}
