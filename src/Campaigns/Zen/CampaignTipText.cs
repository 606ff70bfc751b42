/*
 * Shows a tip when enabled. It starts with the localized default and replaces it with a random
 * unlocked poem's commentary and number when more than one poem is unlocked.
 */
using System.Collections.Generic;
using BRIREVAN.Extensions;
using BRIREVAN.Localization;
using BRIREVAN.UI;
using UnityEngine;

namespace BRIREVAN.Campaigns.Zen
{
    using Random = UnityEngine.Random;
    public class CampaignTipText: BaseText
    {
        public CampaignTipText()
        {
        }

        protected void OnEnable()
        {
            CampaignPoetry p  = CampaignPoetry.Instance;
            string tipText = LocalizedTextIO.Text(LocalizationKey.TipDefault, "The path of stones starts here").Text;
            this.Text.text = tipText;
            if (p != null)
            {
                if (p.Poems.Count > 1)
                {
                    List<Poem> poems = p.EnabledPoems;
                    int count = poems.Count;
                    // With exactly one unlocked poem the default tip stays. Range excludes count,
                    // so index runs from 0 to count-1.
                    if (count > 1)
                    {
                        int index = Random.Range(0, count);
                        if (index >= poems.Count)
                        {
                            index = poems.Count - 1;
                        }
                        tipText = poems[index].commentary;
                        int number = poems[index].number;
                        this.Text.text = "{0} [#{1}]".Format2(tipText, number.ToString());
                    }
                }
            }
        }
    }
}
