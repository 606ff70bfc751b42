/*
 * Shows a random quip tip in the attached text each time the component is enabled, and falls back
 * to a localized default message when no quips load.
 */
using System.Collections.Generic;

using UnityEngine;

using BRIREVAN.Levels;
using BRIREVAN.Localization;
using BRIREVAN.Players.Jugo;
using BRIREVAN.Tips;
using BRIREVAN.UI;

namespace BRIREVAN.Campaigns.Jugo {

    /// <summary>
    /// Attach to CampaignTip on Game Over View and Board Active View.
    /// </summary>
    public class CampaignTipText : BaseText {
        #region Constructors

        public CampaignTipText() {
        }
        #endregion

        #region Properties

        public List<Tip> Tips { get; set; }

        #endregion
        #region Methods

        /// <summary>
        /// Unity's MonoBehaviour.OnEnable()
        /// </summary>
        /// <remarks>
        /// Delegated to UI.BaseText, for string substitutions.
        /// </remarks>
        protected void OnEnable() {

            // Starting at -1 means no tip is chosen yet, so the branch below draws a random one.
            int index = -1;

            Tips = TipIO.Load(TipKind.Quip, null);

            // The default text is written first so that it stays visible when the tip list is
            // empty.
            Text.text = LocalizedTextIO.Text(LocalizationKey.TipDefault, "Jugo is waiting...").Text;

            int count = Tips.Count;

            if (count > 0) {
                if (index < 0) {
                    // With int arguments Random.Range excludes its upper bound, so with 3 tips the
                    // index is 0, 1 or 2.
                    index = UnityEngine.Random.Range(0, count);
                }
                if (index < Tips.Count) {
                    Text.text = Tips[index].Text;
                } else {
                    Log.Error(string.Format("Jugo.CampaignTipText.OnEnable() attempted to index out of range of tips"));
                }
            }
        }
        #endregion
    }
}
