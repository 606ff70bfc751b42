/*
 * Button for one poem in a grid. Its index, counted from 1, picks the poem from
 * CampaignPoetry.Poems, the label shows the poem's number, and locked poems are drawn faded.
 * Clicking opens the Poem screen with the poem number and button index as parameters.
 */
using System.Collections.Generic;
using BRIREVAN.Campaigns.Zen;
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BRIREVAN.UI.Zen
{
    public class CampaignPoetryButton : SelectableController
    {
        /// <summary>
        /// Counts from 1: button 1 shows Poems[0].
        /// </summary>
        public int index;
        public Image image;
        public Text text;
        private Poem poem;

        public CampaignPoetryButton()
        {
            
        }

        protected override void Awake()
        {
            base.Awake();
            // must be one or more
            if (index < 1)
            {
                Log.Error("CampaignPoetryButton.OnEnable() index is not set");
                // Disabling the component here keeps Unity from calling OnEnable, so Poems is
                // never read at index -1.
                this.enabled = false;
            }
            if (image == null)
            {
                Log.Error("CampaignPoetryButton.OnEnable() button image is not set");
            }
            if (text == null)
            {
                Log.Error("CampaignPoetryButton.OnEnable() text is not set");
            }
        }

        protected virtual void OnEnable()
        {
            if (CampaignPoetry.Instance != null)
            {
                int listIndex = this.index - 1;
                poem = CampaignPoetry.Instance.Poems[listIndex];
                if (poem != null)
                {
                    text.text = poem.number.ToString();
                    // Only the locked case sets a colour; an unlocked poem keeps the image's
                    // configured colour.
                    if (poem.enabled == false)
                    {
                        // Locked poems get a tint with 0.25 alpha.
                        image.color = new Color(1,1,1,0.25f);
                    }
                }
            }
        }

        public void OnClick()
        {
            // With no poem assigned, for example when CampaignPoetry was missing on enable, the
            // click does nothing.
            if (poem == null)
            {
                return;
            }

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters["poemNumber"] = poem.number.ToString();
            parameters["buttonIndex"] = index.ToString();

            Events.Raise(new MenuOpenEvent()
            {
                ScreenId = ScreenId.Poem,
                Parameters = parameters
            });

        }

        public override string ToString()
        {
            return string.Format("{0}, index {1}", base.ToString(), index);
        }
    }
}
