using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;
using BRIREVAN.Achievements;
using BRIREVAN.Localization;
using BRIREVAN.Random;
using BRIREVAN.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace BRIREVAN.Leaderboards {
	/// \ingroup Platform
	/// <summary>
	/// An implementation of a Leaderboards score entry.
	/// </summary>
	public class LeaderboardScore : ILeaderboardScore {
		/// \brief
		/// Max number of integers to be stored in the Details property
		public static int maxDetails = 4;
		/// \brief
		/// Version used to create LeaderboardScore
		public static int version;
		/// \brief
		/// HandleUGC value specific to Steamworks for an invalid handle
		public static readonly ulong HandleUGCInvalid = ulong.MaxValue;
		/// \brief
		/// Sentinel value used to indicate integer field value is missing from Details
		public static readonly int DetailFieldMissing = int.MinValue;
		/// \brief
		/// Format used for DateTime serialization and deserialization
		public static string dateTimeFormat = "yyyy-MM-dd HH:mm:ss";

		/// \brief
		/// A unique generated identifier to refer to this LeaderboardScore as IPersistUGC
		public string ID { get; set; }
		/// <summary>
		/// Leaderboard identifier for the score.
		/// </summary>
		public string LeaderboardID { get; set; }
		/// <summary>
		/// Identifier of user with this score.
		/// </summary>
		public string UserID { get; set; }
		/// <summary>
		/// Formatted user name, use to sanitize Steam Web API users getting persona tacked on
		/// </summary>
		public string UserName {
			get {
				string name = UserID;
				if(AchievementManager.Instance.ActiveSocialPlatform == SocialPlatform.Local || AchievementManager.Instance.ActiveSocialPlatform == SocialPlatform.Steamworks) {
					// On Local and Steamworks the id "1000" is shown under the localized local
					// player name instead of the raw id.
					if(UserID == "1000") {
						name = LocalizedTextIO.Text(LocalizationKey.Player1, "Local Player").Text;
					}
				}
				return name;
			}
		}
		/// <summary>
		/// Rank of the score.
		/// </summary>
		public int Rank { get; set; }
		/// <summary>
		/// The score.
		/// </summary>
		public long Value { get; set; }
		/// <summary>
		/// Value as human readable string.
		/// </summary>
		public string FormattedValue { get; set; }
		/// <summary>
		/// The date in which this score has been achieved.
		/// </summary>
		public DateTime Date { get; set; }
		/// \brief
		/// A list of additional details.
		/// 
		/// This list has up to defined maximum to manage Steam serialization of integer sized values
		/// Layout: version, flags, moves, stars
		public List<int> Details { get; set; }
		/// \brief
		/// Reports true if the FilenameRecording file exists on disk
		public bool HasRecording {
			get {
				return GetHasRecording();
			}
		}
		/// \brief
		/// Version from Details[0]
		public int Version {
			get {
				if(Details != null) {
					if(Details.Count > 0) {
						return Details[0];
					}
				}
				// With no details, the current static version is assumed, so GetHasRecording
				// treats such a score as supported.
				return version;
			}
		}
		/// \brief
		/// Flags from Details[1] as LeaderboardScoreFlags
		public LeaderboardScoreFlags Flags {
			get {
				if(Details != null) {
					if(Details.Count > 1) {
						// The stored integer is cast straight to the flags enum, so unknown bits
						// pass through unchanged.
						return (LeaderboardScoreFlags)Details[1];
					}
				}
				return LeaderboardScoreFlags.None;
			}
		}
		/// \brief
		/// Moves from Details[2] or DetailMissing if Details is not valid
		public int Moves {
			get {
				if(Details != null) {
					if(Details.Count > 2) {
						return Details[2];
					}
				}
				return DetailFieldMissing;
			}
		}
		/// \brief
		/// Stars from Details[3] or DetailMissing if Details is not valid
		public int Stars {
			get {
				if(Details != null) {
					if(Details.Count > 3) {
						return Details[3];
					}
				}
				return DetailFieldMissing;
			}
		}
		/// \brief
		/// HandleUGC is the Steamworks unsigned 64bit integer reference to the actual uploaded content
		public ulong HandleUGC { get; set; }

		/// \brief
		/// Expected filename for this score's recording
		/// \details
		/// Used to store different recordings
		/// Filename is deterministic, file will only exist if its recorded and saved
		public string FilenameRecording {
			get {
				if(string.IsNullOrEmpty(LeaderboardID)) {
					Log.Error(string.Format("LeaderboardScore.FilenameRecording called but LeaderboardID is not set, returning null"));
					return null;
				}
				// The file name depends on both the leaderboard id and this score's ID, so two
				// scores on one board never share a recording file.
				string key = SettingsKey.Leaderboards.ToString() + LeaderboardID + "." + ID;
				return Settings.FilenameFromKey(key, ".txt");
			}
		}

		/// \brief
		/// Constructs an empty ILeaderboardScore from the provided LeaderboardSerializer.
		/// \details
		/// <example language="C#">
		/// <code>
		/// LeaderboardScore score = new LeaderboardScore(leaderboard);
		/// 
		/// </code>
		/// </example>
		public LeaderboardScore(LeaderboardSerializer leaderboard) {
			Initialize();
			LeaderboardID = leaderboard.id;
		}
		/// \brief
		/// Constructs an ILeaderboardScore from the provided json string.
		/// \details
		/// <example language="C#">
		/// <code>
		/// LeaderboardScore score = new LeaderboardScore(json);
		/// 
		/// </code>
		/// </example>
		public LeaderboardScore(string json) {
			Initialize();
			Deserialize(json);
		}
		/// \brief
		/// Constructs an ILeaderboardScore from the provided Score.
		/// \details
		/// <example language="C#">
		/// <code>
		/// Score score = new Score();
		/// LeaderboardScore leaderboardScore = new LeaderboardScore(score);
		/// </code>
		/// </example>
		public LeaderboardScore(Score score) {
			Initialize();
			LeaderboardID = score.leaderboardID;
			UserID = score.userID;
			Rank = score.rank;
			Value = score.value;
			FormattedValue = score.formattedValue;
			Date = score.date;
		}

		/// \brief
		/// Initialize fields to default values
		protected void Initialize() {
			// Every instance gets a fresh generated ID; Deserialize overwrites it only when the
			// json has an "ID" key.
			ID = LUID.Generate();
			LeaderboardID = string.Empty;
			UserID = string.Empty;
			Rank = 0;
			Value = 0;
			FormattedValue = "0";
			HandleUGC = HandleUGCInvalid;
			// Starts with two entries, version and flags of 0, so Moves and Stars read as missing
			// until further entries are added.
			Details = new List<int>(maxDetails);
			Details.Add(version);
			Details.Add(0);
		}
		/// \brief
		/// Returns a platform specific Score.
		public Score Score() {
			return new Score(LeaderboardID, Value, UserID, Date, FormattedValue, Rank);
		}

		public string Serialize(bool prettyPrint = true) {
			// The date is written as text in dateTimeFormat because Deserialize reads it back with
			// ParseExact in the same format.
			var source = new { ID = ID, leaderboardID = LeaderboardID, userID = UserID, rank = Rank, value = Value, formattedValue = FormattedValue, details = Details, date = Date.ToString(dateTimeFormat) };
			JsonWriter w = new JsonWriter();
			w.PrettyPrint = prettyPrint;
			JsonMapper.ToJson(source, w);
			return w.ToString();
		}
		public bool Deserialize(string json) {
			bool success = false;
			try {
				JsonData d = JsonMapper.ToObject(json);
				if(d.GetJsonType() != JsonType.None) {
					if(d.Keys.Contains("ID")) {
						ID = (string)d["ID"];
					}
					if(d.Keys.Contains("leaderboardID")) {
						LeaderboardID = (string)d["leaderboardID"];
					}
					if(d.Keys.Contains("userID")) {
						UserID = (string)d["userID"];
					}
					if(d.Keys.Contains("rank")) {
						Rank = (int)d["rank"];
					}
					if(d.Keys.Contains("value")) {
						// Read as a long, since Serialize writes Value as one.
						Value = (long)d["value"];
					}
					if(d.Keys.Contains("formattedValue")) {
						FormattedValue = (string)d["formattedValue"];
					}
					if(d.Keys.Contains("date")) {
						Date = DateTime.ParseExact((string)d["date"], dateTimeFormat, CultureInfo.InvariantCulture);
					}
					if(d.Keys.Contains("details")) {
						JsonData details = d["details"];
						Details = new List<int>(maxDetails);
						// The list is always padded or cut to maxDetails; for example a json list
						// of [1,0,12] becomes [1,0,12,int.MinValue], so Stars reads as missing.
						for(int i = 0; i < maxDetails; i++) {
							if(i < details.Count) {
								Details.Add((int)details[i]);
							}
							else {
								Details.Add(DetailFieldMissing);
							}
						}
					}
					// Keys that are absent keep their Initialize defaults, so a partial json still
					// succeeds.
					success = true;
				}
				else {
					throw new InvalidOperationException("json string invalid");
				}
			}
			catch(Exception ex) {
				Log.Error(string.Format("LeaderboardScore.Deserialize() failed with {0}", ex.ToString()));
			}
			return success;
		}

		/// \brief
		/// Recordings made with a newer version than version are not supported
		/// Check if the FilenameRecording file exists on disk
		/// /return bool if the recording exists it returns true, otherwise it returns false
		protected virtual bool GetHasRecording() {
			// A score written by a newer version is reported as having no recording, even when the
			// file exists.
			if(Version > version) {
				return false;
			}
			return File.Exists(FilenameRecording);
		}

		public override string ToString() {
			return string.Format("LeaderboardScore: LeaderboardID {0}, UserID {1}, Value {2}, Details.Count {3}, Version {4}, Flags {5}", LeaderboardID, UserID, Value, Details.Count, Version, Flags);
		}
	}
}
