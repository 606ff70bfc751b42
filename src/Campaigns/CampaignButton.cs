/*
 * Shows a campaign selection button only when its number is within the current campaign's
 * CampaignCount. On click it selects the campaign whose id is C followed by that number.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

using BRIREVAN.Extensions;
using BRIREVAN.Events;

namespace BRIREVAN.Campaigns
{
    public class CampaignButton : BehaviourBase, IPointerEnterHandler, IPointerExitHandler
    {
        
        public int campaignNumber;

        private void OnEnable()
        {

            if (campaignNumber < 1)
            {
                Log.Error($"CampaignButton.OnEnable() campaignNumber is not set");
            }
            
            bool state = true;
            // A button numbered 3 is hidden when CampaignCount is 2.
            if (campaignNumber > Game.Campaign.CampaignCount)
            {
                state = false;
            }

            gameObject.SetActive(state);
            
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }

        public void LoadCampaign()
        {
            // campaignNumber 2 gives the id C2, which matches FirstCampaign.GetId.
            string id = "C" + campaignNumber;
            Game.SelectCampaign(id);
        }

    }
}
