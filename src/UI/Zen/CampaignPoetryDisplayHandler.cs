/*
 * Shows the current poem in a MessageText and keeps it up to date. On enable it clears the message
 * and shows Current's formatted text, and each CampaignPoetrySetCurrentEvent replaces that text.
 * Clicking opens the Poem screen for the current poem's number.
 */
using BRIREVAN.Campaigns.Zen;
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using BRIREVAN.Extensions;

namespace BRIREVAN.UI.Zen
{
    public class CampaignPoetryDisplayHandler : EventHandler
    {
        public MessageText messageText;

        public CampaignPoetryDisplayHandler()
        {
        }

        protected override void OnEnable()
        {
            if (messageText != null)
            {
                messageText.Message = string.Empty;            
                if (CampaignPoetry.Instance != null)
                {
                    // Reading Current can select and unlock the first poem, which saves and raises
                    // a CampaignPoetrySetCurrentEvent.
                    messageText.OnUpdate(CampaignPoetry.Instance.Current.FormattedText);
                }
            }
            else
            {
                Log.Error("CampaignPoetryDisplayHandler.OnEnable() this={0} messageText not assigned in IDE".Format2(this));
            }

            base.OnEnable();
        }

        public virtual void OnClick()
        {
            System.Collections.Generic.Dictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>();
            // Only the poem number is passed; this screen request carries no button index.
            parameters["poemNumber"] = CampaignPoetry.Instance.Current.number.ToString();

            Events.Raise(new MenuOpenEvent()
            {
                ScreenId = ScreenId.Poem,
                Parameters = parameters
            });
        }

        public override void SubscribeEvents()
        {
            Events.AddListener<CampaignPoetrySetCurrentEvent>(OnCampaignPoetrySetCurrent);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<CampaignPoetrySetCurrentEvent>(OnCampaignPoetrySetCurrent);
        }

        protected virtual void OnCampaignPoetrySetCurrent(CampaignPoetrySetCurrentEvent e)
        {
            messageText.OnUpdate(e.Poem.FormattedText);
        }

    }
}
