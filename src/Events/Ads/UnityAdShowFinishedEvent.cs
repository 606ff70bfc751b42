/*
 * Event carrying the result of a finished ad showing; ToString adds that result to the base text.
 */
using BRIREVAN.Ads;

namespace BRIREVAN.Events.Ads {
    public class UnityAdShowFinishedEvent : Event {
        public AdShowResult ShowResult {
            get; set;
        }

        public override string ToString() {
            return string.Format("{0}, ShowResult {1}", base.ToString(), this.ShowResult);
        }
    }
}
