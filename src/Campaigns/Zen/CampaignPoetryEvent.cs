/*
 * Defines the two poetry events. One tells listeners which poem became current; the other is a
 * cloud message carrying unlock flags and the current number.
 */
using System.Collections.Generic;
using FullSerializer;
using BRIREVAN.Events;
using BRIREVAN.Cloud;

namespace BRIREVAN.Campaigns.Zen
{
    public class CampaignPoetrySetCurrentEvent: Event
    {

        public CampaignPoetrySetCurrentEvent()
        {
            
        }

        public Poem Poem { get; set; }

        public override string ToString()
        {
            return string.Format("{0}, Poem {1}", base.ToString(), Poem);
        }
    }

    public class CampaignPoetrySyncEvent: CloudEvent
    {
        [fsProperty]
        public Dictionary<int, bool> Status = new Dictionary<int, bool>();

        /// <summary>
        /// Leaves Status empty and CurrentNumber at 0, which OnSync treats as having no current
        /// poem.
        /// </summary>
        public CampaignPoetrySyncEvent()
        {
            CloudKey = CloudKey.CampaignPoetry;
        }

        /// <summary>
        /// CurrentNumber comes from the Current property, which can select the first poem. Only
        /// unlocked poems are recorded, each as true.
        /// </summary>
        public CampaignPoetrySyncEvent(CampaignPoetry poetry)
        {
            CloudKey = CloudKey.CampaignPoetry;
            CurrentNumber = poetry.Current.number;
            foreach(Poem p in poetry.EnabledPoems)
            {
                Status[p.number] = true;
            }
        }

        [fsProperty]
        public int CurrentNumber { get; set; }

        public override string ToString()
        {
            return string.Format("{0}, CurrentNumber {1}, Status.Count {2} (enabled only)", base.ToString(), CurrentNumber, Status.Count);
        }

    }

}
