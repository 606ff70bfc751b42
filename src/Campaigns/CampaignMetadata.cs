using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

using BRIREVAN.Levels;
using BRIREVAN.Players;

namespace BRIREVAN.Campaigns {
	/// <summary>
	/// Format of a JSON file that defines a campaign's characters, and levels
	/// </summary>
	public class CampaignMetadata {
		public CampaignMetadata() {
			Initialize();
		}

		/// <summary>
		/// The id for the campaign, i.e. C0, C1, C2, ...
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// The kind of campaign, Solitaire, LocalPlay, LANPlay, InternetPlay, ...
		/// </summary>
		public CampaignKind Kind { get; set; }
        
		/// <summary>
		/// The characters that play the levels
		/// </summary>
		public List<PlayerMetadata> Players { get; set; }

		/// <summary>
		/// Derived from Players, so it is kept out of the JSON; each call builds a new list holding
		/// the same PlayerMetadata objects.
		/// </summary>
		[JsonIgnore]
		public List<PlayerMetadata> ParticipantPlayers {
			get {
				return Players.Where(p => p.Kind == PlayerKind.Local || p.Kind == PlayerKind.Remote).ToList();
			}
		}

		/// <summary>
		/// The levels that the characters play
		/// </summary>
		public List<LevelMetadata> Levels { get; set; }

		/// <summary>
		/// Answer the list of levels with the specified kind
		/// </summary>
		public List<LevelMetadata> LevelsByKind(LevelKind kind) {
			// A new list, but its items are the stored objects, so edits to them (such as daily
			// seeds) change Levels.
			return Levels.Where(l => l.Kind == kind).ToList();
		}


		/// <summary>
		/// Called from the constructor, so JSON deserialization starts from these defaults and
		/// keeps any field the file omits.
		/// </summary>
		public virtual void Initialize() {
			Id = "C1";
			Kind = CampaignKind.LocalPlay;
			Levels = new List<LevelMetadata>();
			Players = new List<PlayerMetadata>();
		}

		public override string ToString() {
			return $"Id={Id}, Kind={Kind}, Levels.Count={Levels.Count}, Players.Count={Players.Count}";
		}
	}
}
