/*
 * Builds and caches campaign rule data and creates campaign objects for the current product.
 * CampaignMetadata(id) loads a campaign's metadata from Unity Resources under a product-specific
 * path and appends its numbered level packs. It then seeds its daily levels from SystemClock and
 * appends workshop levels found on disk, caching the result per id. TypeOf maps the product code
 * and id to a campaign class, and Create instantiates that class and initializes its players from
 * matching metadata. Reset clears the cache, re-reads the product code and replaces SystemClock,
 * so a clock must be assigned after any Reset and before the first metadata load.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Newtonsoft.Json;

using BRIREVAN.Campaigns.Booby;
using BRIREVAN.Campaigns.Jugo;
using BRIREVAN.Campaigns.Core;
using BRIREVAN.Campaigns.Puz;
using BRIREVAN.Campaigns.Poker;
using BRIREVAN.Campaigns.Zen;
using BRIREVAN.Clocks;
using BRIREVAN.Levels;
using BRIREVAN.Players;
using BRIREVAN.Products;
using BRIREVAN.Random;

namespace BRIREVAN.Campaigns {
	/// <summary>
	/// A convenience Factory class that centralizes the knowledge of building a campaign.
	/// It can load a campaign JSON data (a file formatted as CampaignMetadata).  Note this is the Rule MetaData not campaign progress.
	/// Or it creates a default CampaignMetadata object for you.
	/// Then it creates a new Campaign (as an ICampaign) on demand with a specific CampaignMetadata.
	/// This data drives the flow of play sessions.  Once a Campaign is running, you often need to access the “story-line” aspect, via:
	/// 	ICampaign.CampaignKind
	/// 	ICampaign.Levels
	/// 	ICampaign.CurrentLevelNumber
	/// 	ILevel.Goals
     	///		GoalsThat.Exist
     	///		GoalsThat.AreComplete
     	///		GoalsThat.AreCompleted
     	///		GoalsThat.AreDelayed
     	///		GoalsThat.ArePending
     	///		GoalsThat.HaveFailed
     	///		GoalsThat.HaveStopped
     	///		GoalsThat.Exist
	/// 	ICampaign.Progress
	/// </summary>
	public static class CampaignFactory {
		/// <summary>
		/// Cache keyed by campaign id, filled once per id and emptied only by Reset; callers share
		/// the cached instance, so edits to it are seen by later calls.
		/// </summary>
		private static Dictionary<string, CampaignMetadata> campaignMetadata;
		/// <summary>
		/// Captured in Reset, so a later change to Product.ProductCode is ignored until Reset runs
		/// again.
		/// </summary>
		private static ProductCode productCode;

		static CampaignFactory() {
			Reset();
		}

		/// <summary>
		/// The system clock.  Used for daily/weekly puzzles.
		/// </summary>
		public static ISystemClock SystemClock { get; set; }

		/// <summary>
		/// ONLY use to build a network game
		/// </summary>
		public static CampaignMetadata Builder { get; set; }

		/// <summary>
		/// Yields paths such as Zen/Campaigns/C1 for ProductCode.Zen and id C1; Resources.Load
		/// expects forward slashes.
		/// </summary>
		public static string CampaignPath(string id) {
			return string.Join("/", new List<string>() { productCode.ToString(), "Campaigns", id });
		}

		public static void Reset() {
			productCode = Product.ProductCode;
			campaignMetadata = new Dictionary<string, CampaignMetadata>();
			SystemClock = new SystemClock();
		}

		/// <summary>
		/// Calling this can trigger the full metadata load, so the count includes level-pack and
		/// workshop levels.
		/// </summary>
		public static int LevelCount(string id) {
			if (string.IsNullOrEmpty(id)) {
				Log.Warning($"CampaignFactory.LevelCount() empty id, setting default id='C1'");
				id = "C1";
			}

			return CampaignMetadata(id).Levels.Count;
		}

		public static int PlayerCount(string id) {
			if (string.IsNullOrEmpty(id)) {
				Log.Warning($"CampaignFactory.PlayerCount() empty id, setting default id='C1'");
				id = "C1";
			}

			return CampaignMetadata(id).Players.Count;
		}

		/// <summary>
		/// Return the ICampaign class for the product_code + id combination
		/// </summary>
		/// <returns></returns>
		public static Type TypeOf(string id) {
			if (string.IsNullOrEmpty(id)) {
				Log.Warning($"CampaignFactory.TypeOf() empty id, setting default id='C1'");
				id = "C1";
			}

			// Unknown ids and unknown products log an error and fall back to a default class, so
			// this never returns null.
			switch (productCode) {
				case ProductCode.Core:
					switch (id) {
						case "C1":
							return typeof(Core.TutorialCampaign);
						case "C2":
							return typeof(Core.FirstCampaign);
						default:
							Log.Error($"CampaignFactory.TypeOf(id: {id}) unknown Core campaign id");
							return typeof(Core.TutorialCampaign);
					}

				case ProductCode.Zen:
					switch (id) {
						case "C1":
							return typeof(Zen.MainCampaign);
						default:
							Log.Error($"CampaignFactory.TypeOf(id: {id}) unknown Zen campaign id");
							return typeof(Zen.MainCampaign);
					}

				case ProductCode.Jugo:
					switch (id) {
						case "C1":
							return typeof(Jugo.MainCampaign);
						default:
							Log.Error($"CampaignFactory.TypeOf(id: {id}) unknown Jugo campaign id");
							return typeof(Jugo.MainCampaign);
					}

				case ProductCode.Poker:
					switch (id) {
						case "C1":
							return typeof(SolitaireCampaign);
						case "C2":
							return typeof(LocalPlayCampaign);
						case "C3":
							return typeof(LANPlayCampaign);
						case "C4":
							return typeof(InternetPlayCampaign);
						default:
							Log.Error($"CampaignFactory.TypeOf(id: {id}) unknown Poker campaign id");
							return typeof(SolitaireCampaign);
					}

				case ProductCode.Puz:
					switch (id) {
						case "C1":
							return typeof(Puz.FirstCampaign);
						case "C2":
							return typeof(BotsCampaign);
						default:
							Log.Error($"CampaignFactory.TypeOf(id: {id}) unknown Puz campaign id");
							return typeof(Puz.FirstCampaign);
					}
                            
				case ProductCode.Booby:
					switch (id) {
						case "C1":
							return typeof(Booby.TutorialCampaign);
						case "C2":
							return typeof(Booby.FirstCampaign);
						default:
							Log.Error($"CampaignFactory.TypeOf(id: {id}) unknown Booby campaign id");
							return typeof(Booby.TutorialCampaign);
					}

				default:
					Log.Error($"CampaignFactory.TypeOf(id: {id}) unknown productCode={productCode}");
					return typeof(Core.TutorialCampaign);
			}
		}

		public static CampaignMetadata CampaignMetadata(string id) {
			if (string.IsNullOrEmpty(id)) {
				Log.Warning($"CampaignFactory.CampaignMetadata(id:) empty id, setting default id='C1'");
				id = "C1";
			}

			CampaignMetadata metadata;
			if (campaignMetadata.ContainsKey(id)) {
				metadata = campaignMetadata[id];
			} else {
				// A missing metadata file leaves this default instance with empty lists, and the
				// load still continues.
				metadata = new CampaignMetadata();
				string path = string.Join("/", new List<string>() { CampaignPath(id), "metadata" });
				TextAsset json = Resources.Load(path, typeof(TextAsset)) as TextAsset;
				if (json != null) {
					metadata = JsonConvert.DeserializeObject<CampaignMetadata>(json.text);
				} else {
					Log.Error($"CampaignFactory.LevelMetadata() failed to load metadata at filename={path}");
				}
				// Overwrites any Id read from the file, so the cache key and Id always match.
				metadata.Id = id;

				// Loads levelpack1, levelpack2 and so on until the first missing file; with
				// levelpack1 and levelpack3 present, only levelpack1 is loaded. Setting index to 0
				// ends the loop.
				int index = 1;
				while (index > 0) {
					string filename = $"levelpack{index}";
					string levelPackPath = string.Join("/", new List<string>() { CampaignPath(id), filename });
					TextAsset levelPackJson = Resources.Load(levelPackPath, typeof(TextAsset)) as TextAsset;
					if (levelPackJson != null) {
						LevelPackMetadata levelPackMetadata = JsonConvert.DeserializeObject<LevelPackMetadata>(levelPackJson.text);
						metadata.Levels.AddRange(levelPackMetadata.Levels);
						index++;
					} else {
						index = 0;
					}
				}

				// Seeds are computed once at first load and then cached, so a date change needs
				// Reset. The offset keeps same-day levels distinct, e.g. level 2 uses offset
				// 200000.
				foreach (LevelMetadata level in metadata.LevelsByKind(LevelKind.Daily)) {
					string seed = SeedFactory.SeedFromDate(SystemClock.Today, level.Number * 100000);
					level.Seed = seed;
					level.LeaderboardId = $"Z{seed}";
				}

				// Workshop levels come after pack levels and are numbered from 1 in filename
				// order; count advances only on a successful load, so failed files leave no gaps.
				List<string> filenames = LevelMetadataIO.FindLevelWorkshopFilenames();
				int count = 1;
				foreach (string filename in filenames) {
					LevelMetadata level = LevelMetadataIO.Load(filename);
					if (level != null) {
						level.Kind = LevelKind.Workshop;
						level.ClassName = "BRIREVAN.Levels.Jugo.LevelWorkshop";
						level.Number = count;
						level.Path = System.IO.Path.GetDirectoryName(filename);
						// GetDirectoryName returns null for a root path, in which case Layout and
						// Icon keep their loaded values.
						if (level.Path != null) {
							string layoutFilename = System.IO.Path.Combine(level.Path, "layout.txt");
							if (System.IO.File.Exists(layoutFilename)) {
								level.Layout = layoutFilename;
							}

							string iconFilename = System.IO.Path.Combine(level.Path, "icon.txt");
							if (System.IO.File.Exists(iconFilename)) {
								level.Icon = iconFilename;
							} else {
								// With no icon.txt the icon reuses the layout, whether or not a
								// layout.txt was found.
								level.Icon = level.Layout;
							}
						}

						level.LeaderboardId = level.Id;
						metadata.Levels.Add(level);
						count++;
					}
				}

				// Stored only after every step succeeds, so an exception leaves nothing cached and
				// a later call retries the load.
				campaignMetadata[id] = metadata;
			}

			return metadata;
		}

		/// <summary>
		/// The caller is responsible to initialize the ICampaign with a CampaignMetadata (ICampaign.Initialize(metadata))
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static ICampaign Create(string id) {
			// The chosen class needs a public parameterless constructor for
			// Activator.CreateInstance.
			return (ICampaign)Activator.CreateInstance(TypeOf(id));
		}

		public static ICampaign Create(CampaignMetadata metadata) {
			// The player list comes from the campaign class, not the metadata; metadata players
			// with no matching campaign player are ignored, and unmatched campaign players stay
			// uninitialized.
			ICampaign campaign = Create(metadata.Id);
			for (int i = 0; i < campaign.Players.Count; i++) {
				PlayerMetadata playerMetadata = metadata.Players.Find(p => p.Id == campaign.Players[i].Id);
				if (playerMetadata != null) {
					campaign.Players[i].Initialize(playerMetadata);
				} else {
					Log.Error($"CampaignFactory.Create(metadata: {metadata}) failed to find metadata for player.id={campaign.Players[i].Id}");
				}
			}

			return campaign;
		}
	}
}
