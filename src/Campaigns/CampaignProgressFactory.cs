/*
 * Builds the running CampaignProgress by loading it from the progress settings file, with the
 * subclass chosen by product code: Jugo loads its own subclass, Zen gets nothing, and any other
 * product loads the base class.
 */
using System;

using BRIREVAN.Products;
using BRIREVAN.Serializers;
using BRIREVAN.Campaigns.Jugo;

namespace BRIREVAN.Campaigns {
    public static class CampaignProgressFactory {
        public static CampaignProgress Create() {
            return Create(Product.ProductCode);
        }

        public static CampaignProgress Create(ProductCode code) {

            CampaignProgress res = null;
            string filename = Settings.FilenameFromKey(SettingsKey.Progress, ".txt");

            switch(code) {

                case ProductCode.Jugo:
                    res = JsonIO.Load<BRIREVAN.Campaigns.Jugo.CampaignProgress>(filename, true);
                    break;

                // Zen leaves res null, so callers of Create must handle a null result.
                case ProductCode.Zen:
                    break;

                default:
                    res = JsonIO.Load<CampaignProgress>(filename, true);
                    break;
            }

            return res;
        }
    }
}
