/*
 * Upgrades stored save data written by older Zen versions, step by step. Migrate picks where the
 * chain starts from the stored From version and runs the steps in order. Each step reads keys or
 * folders that the earlier step wrote: Migrate100To200 writes "poetry" and "save", which
 * Migrate200To206 copies to newer keys, and Migrate206To208 then reads "data.save". A step that
 * throws is logged, and the steps after it are skipped, but To is still saved, so the migration is
 * not run again on the next start.
 */
using System;
using System.IO;
using System.Linq;
using Semver;
using LitJson;
using BRIREVAN.Campaigns.Zen;
using BRIREVAN.Events;
using UnityEngine;

namespace BRIREVAN.Products.Zen {
	/// <summary>
	/// Migration.
	/// </summary>
	public class Migration : BRIREVAN.Products.Migration  {
		/// <summary>
		/// Initializes a new instance of the <see cref="BRIREVAN.Products.Zen.Migration"/> class.
		/// </summary>
		public Migration()  {

		}

		/// <summary>
		/// Migrate this instance.
		/// </summary>
		public override void Migrate() {
			SemVersion from = SemVersion.Parse(this.From.version, SemVersionStyles.Any);

			// This is a string comparison. A downgrade, or a From at or above 2.0.8, runs no step
			// but still saves To.
			if (this.From.version != this.To.version) {
				try {
					if (this.From.version == "0.0.0") {
						this.Migrate100To200();
						this.Migrate200To206();
						this.Migrate206To208();
					}
					else if (from.ComparePrecedenceTo(SemVersion.Parse("2.0.6", SemVersionStyles.Any)) < 0) {
						this.Migrate200To206();
						this.Migrate206To208();
					}
					else if (from.ComparePrecedenceTo(SemVersion.Parse("2.0.8", SemVersionStyles.Any)) < 0) {
						this.Migrate206To208();
					}
				}
				catch (Exception e) {
					Log.Error(string.Format("Zen.Migrate.Migrate() failed with {0}", e.ToString()));
				}

				// This sits outside the try, so the new version is recorded even after a failed
				// step.
				To.Save();
			}
		}

		/// <summary>
		/// Migrate100s to v200.
		/// </summary>
		void Migrate100To200() {
			string controllerGameJson;

			// Desktop builds kept the old game JSON under a Settings key. Other platforms kept it
			// in PlayerPrefs.
			if (ApplicationHelper.IsDesktop()) {
				controllerGameJson = Settings.GetString("settings.game");
			}
			else {
				controllerGameJson = PlayerPrefs.GetString("game", string.Empty);
			}

			if (!string.IsNullOrEmpty(controllerGameJson)) {
				JsonData jsonSource = JsonMapper.ToObject(controllerGameJson);

				// A JsonType of None means the text gave no usable JSON. Throwing ends the chain
				// in Migrate.
				if (jsonSource.GetJsonType() == JsonType.None) {
					throw new InvalidOperationException("json string invalid");
				}

				if (jsonSource.Keys.Contains("poetry")) {
					JsonData jsonPoetry = jsonSource["poetry"];
					JsonWriter jsonWriter = new JsonWriter();
					jsonWriter.PrettyPrint = true;
					JsonMapper.ToJson(jsonPoetry, jsonWriter);
					Settings.SetString("poetry", jsonWriter.ToString());
					Settings.Save();
				}
				else {
					// This return only leaves this step. Migrate still goes on to Migrate200To206
					// and Migrate206To208, and it saves To again afterwards.
					Log.Error(string.Format("Migration.Migrate() poetry not found, ending migration early"));
					To.Save();
					return;
				}

				int levelNumber = -1;

				if (jsonSource.Keys.Contains("level")) {
					JsonData jsonLevel = jsonSource["level"];

					if (jsonLevel.Keys.Contains("levelNumber")) {
						// The level number is stored as a JSON string. A non-numeric value makes
						// int.Parse throw, and Migrate catches it.
						levelNumber = int.Parse((string)jsonLevel["levelNumber"]);
					}
				}

				int score = -1;

				if (jsonSource.Keys.Contains("player")) {
					JsonData jsonPlayer = jsonSource["player"];

					if (jsonPlayer.Keys.Contains("score")) {
						 if (jsonPlayer["score"] != null) {
							score = int.Parse((string)jsonPlayer["score"]);
						}
					}
				}

				GameManager gameManager = Singleton<GameManager>.Instance;

				if (gameManager.Campaign == null) {
					gameManager.Campaign = new MainCampaign();
				}

				bool isPlayerMigrated = false;
				
				// The default of -1, or a zero, means nothing is carried over. The campaign is
				// saved as "C1" only when the level or the score is positive.
				if (levelNumber > 0) {
                    gameManager.Campaign.Level.Number = levelNumber;
                    isPlayerMigrated = true;
				}

				if (score > 0) {
					gameManager.Campaign.Player.Score = score;
					isPlayerMigrated = true;
				}

				if (isPlayerMigrated) {
					gameManager.CampaignId = "C1";
					gameManager.Save();
				}

				// This empty object is what Migrate200To206 copies to "data.save" next.
				Settings.SetString("save", "{ }");
				Settings.Save();
			}
		}

		/// <summary>
		/// Migrate from version 2.0.0 to 2.0.6.
		/// </summary>
		void Migrate200To206() {
			string json;

			//
			// save
			//

			json = Settings.GetString("save");
			if (json != string.Empty) {
				Settings.SetString("data.save", json);
				Settings.Save();
			}
			
			//
			// game
			//

			json = Settings.GetString("game");
			if (json != string.Empty) {
				Settings.SetString(SettingsKey.Game, json);
				Settings.Save();
			}

			//
			// poetry
			//

			json = Settings.GetString("poetry");
			if (json != string.Empty) {
				Settings.SetString(SettingsKey.Poetry, json);
				Settings.Save();
			}

			string filenameSource;
			string filenameDestination;

			//
			// leaderboards
			//

			filenameSource = Settings.FilenameFromKey("leaderboards", string.Empty);
			filenameDestination = Settings.FilenameFromKey(SettingsKey.Leaderboards, string.Empty);
			// Directory.Move throws if the destination already exists. That aborts the remaining
			// moves and Migrate206To208.
			if (Directory.Exists(filenameSource)) {
				Directory.Move(filenameSource, filenameDestination);
			}

			//
			// achievements
			//

			filenameSource = Settings.FilenameFromKey("achievements", string.Empty);
			filenameDestination = Settings.FilenameFromKey(SettingsKey.Achievements, string.Empty);
			if (Directory.Exists(filenameSource)) {
				Directory.Move(filenameSource, filenameDestination);
			}
		}

		/// <summary>
		/// Migrate from 2.0.6 to 2.0.8.
		/// </summary>
		void Migrate206To208() {
			// This migration moves loaded game data to the new game field
			
			// if the data.save was previously created, we clobber the 
			// data.game to use the new game controller field.

			string gameJson = Settings.GetString("data.game");
			// Both "data.game" and "data.save" must be non-empty. The game JSON then has its
			// "controller" field replaced by the parsed save JSON.
			if (gameJson != string.Empty) {
				string saveJson = Settings.GetString("data.save");
				if (saveJson != string.Empty) {
					JsonData gameData = JsonMapper.ToObject(gameJson);
					gameData["controller"] = JsonMapper.ToObject(saveJson);
					Settings.SetString(SettingsKey.Game, gameData.ToJson());
					Settings.Save();
				}
			}
		}
	}
}
