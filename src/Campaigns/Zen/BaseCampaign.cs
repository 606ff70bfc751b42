/*
 * Base for Zen campaigns: one campaign in scene BoardZen, level jumps that only reset and renumber
 * the current level, and restoring a saved game from JSON. Deserialize moves to the saved level
 * number, checks the saved campaign Id, loads the level, then copies each saved player's state
 * onto the campaign player with the same Id and picks the current player by playerId. Any
 * exception is logged and reported as false.
 */
using System;
using System.IO;

using LitJson;

using BRIREVAN.Levels;
using BRIREVAN.Players;
using BRIREVAN.Serializers;

namespace BRIREVAN.Campaigns.Zen {
    public abstract class BaseCampaign : Campaign {
        #region Constructors

        public BaseCampaign() {
            CampaignCount = 1;
            Scene = "BoardZen";
        }

        #endregion

        #region Methods 1/2

        // No jump to game button
        public override int GotoLevelIndex(int index, LevelKind kind = LevelKind.Workshop) {
            // The kind argument is ignored; the existing level is reset and renumbered in place
            // rather than a different level being loaded.
            Level.Reset();
            Level.Number = index;
            return Level.Number;
        }

        public override bool Deserialize(string json) {

            bool res = false;

            try {

                JsonData data = JsonMapper.ToObject(json);

                // Handle data from disk
                if (data.Keys.Contains("levelNumber")) {
                    int levelNumber = (int)data["levelNumber"];

                    // The Id check and level load run only when the level reports the number that
                    // was asked for; otherwise res stays false.
                    if (GotoLevelIndex(levelNumber, LevelKind.Campaign) == levelNumber) {
                        if (data.Keys.Contains("id")) {
                            if (Id != (string)data["id"]) {
                                throw new InvalidOperationException("Zen.BaseCampaign.Deserialize() Id mismatch");
                            }
                        } else {
                            throw new InvalidOperationException("Zen.BaseCampaign.Deserialize() id not found");
                        }
                        res = Level.Deserialize(data["level"].ToJson());
                    }
                }  else {
                    // Without levelNumber res stays false, yet the player data below is still read
                    // and checked.
                    Log.Error(string.Format("Zen.BaseCampaign.Deserialize() failed to find Level.Number or Level.Id"));
                }
                
                // Deserialize players
                JsonData playerDataList = data["players"];

                if(playerDataList.Count != Players.Count) {
                    throw new InvalidOperationException("Zen.BaseCampaign.Deserialize() player count mismatch");
                }

                for(int i = 0; i < playerDataList.Count; i++) {
                    IPlayer savedPlayer = PlayerFactory.Create();
                    res = res && savedPlayer.Deserialize(playerDataList[i].ToJson());

                    IPlayer campaignPlayer = Players.Find(p => p.Id == savedPlayer.Id);
                    // Saved data goes through a fresh player and is then copied into the existing
                    // campaign player matched by Id, so the campaign keeps its own player objects.
                    campaignPlayer.Deserialize(savedPlayer.Serialize(true));

                    // Current player
                    string playerId = (string)data["playerId"];

                    if (campaignPlayer.Id == playerId) {
                        Player = campaignPlayer;
                    }
                }

                if(Player == null) {
                    throw new InvalidOperationException("Zen.BaseCampaign.Deserialize() failed to set current player");
                }

            }
            catch (Exception e) {
                // Crash dump
                Log.Error(string.Format("Zen.BaseCampaign.Deserialize() failed with {0}", e.ToString()));
                // The mismatches thrown above are logged here along with any other exception, and
                // the method then returns false.
                res = false;
            }

            return res;
        }

        #endregion

    }
}
