using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EnhancedUI.EnhancedScroller;
using BRIREVAN.Achievements;
using BRIREVAN.Events;
using BRIREVAN.Levels;
using BRIREVAN.Scrollers;
using BRIREVAN.SocialPlatforms;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRIREVAN.Leaderboards {
	/// \ingroup Platform
	/// <summary>
	/// View Controller that streams ILeaderboardScore entries in a BRIREVAN.Leaderboards.LeaderboardCellView
	/// </summary>
	public class LeaderboardViewController : ViewControllerBase {
		/// <summary>
		/// Number of ranks requested per load.
		/// </summary>
		const int pageSize = 20;

		/// \brief
		/// Reference to check box that replaces Perfect Game Prefix for selecting a version of the leaderboard that requires a perfect game
		/// \details
		/// If this check box is on, we need to use LeaderboardId + "_" + LeaderboardGroup.Perfect
		public Toggle checkboxPerfectGame;
		/// \brief
		/// Reference to dropdown element for selecting specific Leaderboard to show
		public TMP_Dropdown dropdownTitle;
		/// \brief
		/// Reference to dropdown element for switching LeaderboardKind to show
		public TMP_Dropdown dropdownType;
		/// \brief
		/// Reference to image for showing icon for the currently selected Leaderboard
		public Image leaderboardImage;
		/// \brief
		/// Reference to the game object container for LeaderboardKind UI so we can turn it off when not needed
		public GameObject gameObjectLeaderboardKind;

		private int leaderboardIndex;
		private int leaderboardTypeIndex;

		/// <summary>
		/// Leaderboard id for the currently selected dropdownLeaderboard.value
		/// </summary>
		public string LeaderboardId {
			get {
				// Throws when Leaderboards is empty, since leaderboardIndex then stays 0.
				return Leaderboards[leaderboardIndex].id;
			}
		}
		/// \brief
		/// LeaderboardId + "_" + LeaderboardGroup.Perfect
		public string LeaderboardIdPerfect {
			get {
				return string.Format("{0}_{1}", LeaderboardId, LeaderboardGroup.Perfect.ToString());
			}
		}
		/// <summary>
		/// Leaderboard types that are supported for the currently selected dropdownType.value
		/// </summary>
		public LeaderboardKind LeaderboardKind {
			get {
				// These cases must follow the order of the options in dropdownType.
				switch(leaderboardTypeIndex) {
					case 0:
						return LeaderboardKind.Local;
					case 1:
						return LeaderboardKind.Global;
					case 2:
						return LeaderboardKind.GlobalMe;
					case 3:
						return LeaderboardKind.Friends;
					default:
						Log.Error(string.Format("LeaderboardViewController.LeaderboardKind unhandled leaderboardTypeIndex {0}", leaderboardTypeIndex));
						return LeaderboardKind.Local;
				}
			}
		}
		public int CurrentLeaderboardIndex { get; set; }
		/// \brief
		/// A valid list of score objects loaded in a single batch via LoadNextPage()
		/// \details
		/// Any gaps within the list are ILeaderboardScore objects not yet loaded, and work with scrolling
		/// via CellViewVisibilityChanged() which calls LoadNextPage() if they haven't been populated
		public List<ILeaderboardScore> Scores { get; set; }
		/// \brief
		/// All unique LeaderboardSerializers that are of a generic variant (LeaderboardId) not necessarily of LeaderboardGroup.Perfect
		public List<LeaderboardSerializer> Leaderboards { get; set; }

		/// \copydoc ViewControllerBase::Initialize()
		override protected void Initialize() {
			base.Initialize();
			checkboxPerfectGame.isOn = false;
			Leaderboards = new List<LeaderboardSerializer>();
			foreach(LeaderboardHandler leaderboardHandler in AchievementManager.Instance.leaderboardHandlers.Values) {
				if(leaderboardHandler.group == LeaderboardGroup.Combined) {
					LeaderboardSerializer leaderboardSerializer = leaderboardHandler.description;
					Leaderboards.Add(leaderboardSerializer);
				}
			}
			//alphumerically sort so the titles show in right order in dropdown without relying on names of leaderboard id's
			Leaderboards = Leaderboards.OrderBy(l => l.caption, new AlphaNumericComparer()).ToList();

			//Default leaderboard to current level, or the first leaderboard available
			string currentLeaderboardId = null;
			if(Game != null) {
				if(Game.Campaign != null) {
					currentLeaderboardId = Game.Campaign.Level.LeaderboardId;
				}
			}
			if(string.IsNullOrEmpty(currentLeaderboardId)) {
				LeaderboardSerializer firstLeaderboardSerializer = Leaderboards.FirstOrDefault();
				if(firstLeaderboardSerializer != null) {
					currentLeaderboardId = Leaderboards.First().id;
					Log.Warning(string.Format("LeaderboardViewController.Initialize() assigning default leaderboardId {0} because current level doesn't have a LeaderboardId", currentLeaderboardId));
				}
				else {
					Log.Error(string.Format("LeaderboardViewController.Initialize() unable to define a default Leaderboard.Id"));
				}
			}

			//reset leaderboard kind ui
			gameObjectLeaderboardKind.SetActive(false);

			// Falls back to the first entry when the current leaderboard id is not in the list.
			leaderboardIndex = 0;
			dropdownTitle.options.Clear();
			for(int i = 0; i < Leaderboards.Count; i++) {
				dropdownTitle.options.Add(new TMP_Dropdown.OptionData(Leaderboards[i].caption));
				if(Leaderboards[i].id == currentLeaderboardId) {
					leaderboardIndex = i;
				}
			}
			dropdownTitle.value = leaderboardIndex;
			dropdownTitle.RefreshShownValue();
			Scores = new List<ILeaderboardScore>();
		}

		/// \copydoc EventHandler::SubscribeEvents()
		override public void SubscribeEvents() {
			base.SubscribeEvents();
			Events.AddListener<LoadLeaderboardScoresEvent>(OnLoadLeaderboardScores);
		}
		/// \copydoc EventHandler::UnsubscribeEvents()
		override public void UnsubscribeEvents() {
			base.UnsubscribeEvents();
			Events.RemoveListener<LoadLeaderboardScoresEvent>(OnLoadLeaderboardScores);
		}

		/// \brief
		/// Helper for showing/hiding a dropdown programatically when UI action is perofrmed
		protected virtual void ToggleDropdown(TMP_Dropdown dropdown) {
			bool shown = false;
			//this is dirty but complicated to account for if the multi dropdowns are open
			ScrollRect scrollRect = dropdown.GetComponentInChildren<ScrollRect>();
			if(scrollRect != null) {
				if(scrollRect.gameObject.activeInHierarchy) {
					shown = true;
				}
			}
			if(shown) {
				dropdown.Hide();
			}
			else {
				dropdown.Show();
			}
		}

		override protected void OnAction3() {
			base.OnAction3();
			ToggleDropdown(dropdownTitle);
		}
		override protected void OnAction4() {
			base.OnAction4();
			ToggleDropdown(dropdownType);
		}
		override protected void OnAction5() {
			base.OnAction5();
			checkboxPerfectGame.isOn = !checkboxPerfectGame.isOn;
		}

		/// \copydoc BRIREVAN::Scrollers::ViewControllerBase::Clear()
		override protected void Clear() {
			base.Clear();
			Scores.Clear();
			// The list is emptied before ReloadData so the scroller sees 0 cells and visible cells
			// are reset at once.
			scroller.ReloadData(); //fires first callback with 0 cells so values are cleared out immediately
		}
		/// \copydoc BRIREVAN::Scrollers::ViewControllerBase::Refresh()
		override protected void Refresh() {
			base.Refresh();
			State = ViewControllerState.Fetching;
			leaderboardImage.sprite = LevelIcon.IconByLeaderboardId(LeaderboardId);
			LoadPage(startIndex: 0, pageDown: true);
		}

		/// \brief
		/// EventHandler invoked when a LoadLeaderboardScoresEvent is raised
		/// \details
		/// When the matching leaderboard is received with scores we assign the scores to ours then reload scroller data to refresh
		/// all so the data indices are valid.
		/// \param e
		/// \parblock
		/// The event loaded with a valid BRIREVAN.SocialPlatforms.Leaderboard and a valid BRIREVAN.Leaderboards.LeaderboardKind
		/// 
		/// See also BRIREVAN.Events.LoadLeaderboardScoresEvent
		/// \endparblock
		private void OnLoadLeaderboardScores(LoadLeaderboardScoresEvent e) {
			// Replies for another leaderboard than the one selected, such as an earlier
			// selection's, are not shown.
			if(e.Handled && e.Id == (checkboxPerfectGame.isOn ? LeaderboardIdPerfect : LeaderboardId)) {
				bool clear = false;
				if(e.Leaderboard != null) {
					// A Global reply is accepted under any selected kind, because LoadPage asks
					// for Global pages while GlobalMe is selected.
					if(LeaderboardKind == e.Leaderboard.kind || e.Leaderboard.kind == LeaderboardKind.Global) {
						// A new total rebuilds Scores as TotalEntries null slots, one per rank,
						// which are filled as pages arrive.
						if(Scores.Count == 0 || Scores.Count != e.TotalEntries) {
							clear = true;
							Scores = new List<ILeaderboardScore>(e.TotalEntries);
							for(int i = 0; i < e.TotalEntries; i++) {
								Scores.Add(null);
							}
						}

						// Removes the "_Perfect" suffix so the perfect variant shows the same
						// level icon.
						string leaderboardIdWithoutSuffix = e.Id.Replace("_" + LeaderboardGroup.Perfect.ToString(), string.Empty);
						leaderboardImage.sprite = LevelIcon.IconByLeaderboardId(leaderboardIdWithoutSuffix);

						for(int i = 0; i < e.Leaderboard.scores.Count; i++) {
							int scoreIndex;
							ILeaderboardScore score = e.Leaderboard.scores[i];
							if(e.Leaderboard.kind == LeaderboardKind.Friends) {
								//Friends end up with rank field = 0, and are assumed to be ordered top score first
								scoreIndex = i;
							}
							else {
								// Ranks start at 1, so rank 1 goes to slot 0. A rank of 0 gives
								// -1, which passes this check and then throws in the indexer.
								scoreIndex = score.Rank - 1;
							}
							if(scoreIndex < Scores.Count) {
								Scores[scoreIndex] = score;
							}
							else {
								Log.Error(string.Format("LeaderboardViewController.OnLoadLeaderboardScores({0}) score.Rank {1} outside of Scores range", e, score.Rank));
							}
						}
						if(clear) {
							scroller.ReloadData();
							int firstIndex = 0;
							if(e.Leaderboard.scores.Count > 0) {
								// Scrolls to the first score received, so a GlobalMe reply
								// starting at rank 41 selects slot 40.
								firstIndex = e.Leaderboard.scores[0].Rank - 1;
							}
							SelectIndex(firstIndex);
						}
					}
					else {
						Log.Error(string.Format("LeaderboardViewController.OnLoadLeaderboardScores({0}) expected LeaderboardKind {1}", e, LeaderboardKind));
					}
				}
				else {
					Log.Warning(string.Format("LeaderboardViewController.OnLoadLeaderboardScores({0}) no Leaderboard received from sender. Services may not be available", e));
				}
				// Set to Ready before LoadNextPage, which only runs while the state is Ready.
				State = ViewControllerState.Ready;
				if(e.TotalEntries > 0) {
					StartCoroutine(LoadNextPage());
				}
			}
		}

		/// <summary>
		/// Invoked via a UI action such as a Button OnAction() click or other BRIREVAN::UI::SelectableController
		/// </summary>
		public void OnLeaderboardGroupPerfect(Toggle sender) {
			// Input is ignored while Loading, but not while Fetching, so a second request can be
			// sent before the first reply arrives.
			if(State == ViewControllerState.Loading) {
				return;
			}
			Clear();
			LoadPage();
		}

		/// \brief
		/// Invoked when the value changes on dropdownTitle
		/// \details
		/// When a new leaderboard is selected we raise a LoadLeaderboardScoresEvent that expects same LeaderboardId and LeaderboardScoresKind
		public void OnTitle(TMP_Dropdown sender) {
			if(State == ViewControllerState.Loading) {
				return;
			}
			if(sender.value != leaderboardIndex) {
				//Set active index to what's in the dropdown
				if(sender.value < Leaderboards.Count) {
					leaderboardIndex = sender.value;
					leaderboardImage.sprite = LevelIcon.IconByLeaderboardId(LeaderboardId);
					Clear();
					LoadPage();
				}
				else {
					Log.Error(string.Format("LeaderboardViewController.OnTitle(sender: {0}) sender.value={1} failed to find leaderboard", sender, sender.value));
				}
				
			}
		}
		/// \brief
		/// Invoked when the value changes on dropdownType
		/// \details
		/// When a new LeaderboardKind is selected we raise a LoadLeaderboardScoresEvent that expects same LeaderboardId and LeaderboardScoresKind
		public void OnType(TMP_Dropdown sender) {
			if(State == ViewControllerState.Loading) {
				return;
			}
			if(sender.value != leaderboardTypeIndex) {
				//Set active index to what's in the dropdown
				leaderboardTypeIndex = sender.value;
				Clear();
				LoadPage();
			}
		}

		/// \brief
		/// Raises a LoadLeaderboardScoresEvent event so an EventHandler can communicate back with the View Controller
		///  when new scores are available
		/// \param startIndex
		/// \parblock
		/// For loading score pages, where to start the load
		/// 
		/// Defaults to 0
		/// \endparblock
		/// \param pageDown
		/// \parblock
		/// Indicates if the direction of the page is to load down the set of scores from startIndex
		/// if false, loads away from startIndex so if startIndex is 10 and pageSize is 20:
		/// pageDown: true, loads Ranks 11-30
		/// pageDown: false, loads Ranks 1-20
		/// 
		/// Defaults to true
		/// \endparblock
		public void LoadPage(int startIndex = 0, bool pageDown = true) {
			State = ViewControllerState.Fetching;
			string leaderboardId = LeaderboardId;
			if(checkboxPerfectGame.isOn) {
				leaderboardId = LeaderboardIdPerfect;
			}
			LoadLeaderboardScoresEvent e = new LoadLeaderboardScoresEvent(leaderboardId, LeaderboardKind);
			e.Handled = false;
			if(pageDown) {
				// The start index is 0 based and ranks are 1 based: startIndex 10 asks for ranks
				// 11 to 30.
				e.StartRange = startIndex + 1;
				e.EndRange = startIndex + pageSize;
			}
			else {
				// Clamped so the range never begins below rank 1; for example startIndex 10 gives
				// ranks 1 to 22.
				e.StartRange = Mathf.Max(startIndex - pageSize, 1);
				e.EndRange = e.StartRange + pageSize + 1;
			}
			if(Scores.Count > 0) {
				// GlobalMe is only used for the first load, which centres on the player; once
				// scores exist, later pages are asked for as Global ranges.
				if(LeaderboardKind == LeaderboardKind.GlobalMe) {
					e.Kind = LeaderboardKind.Global;
				}
			}
			Events.Raise(e);
		}
		/// \brief
		/// Will Raise @link BRIREVAN::Leaderboards::LeaderboardViewController::LoadPage() @endlink if there are 
		/// any entries in Scores that aren't loaded yet within the range of the scroller StartDataIndex and EndDataIndex
		/// \details
		/// Loads up from the first missing entry if the entry after it is already loaded, otherwise loads down
		public IEnumerator LoadNextPage() {
			if(State == ViewControllerState.Ready && scroller.NumberOfCells > 0 && Scores.Count > 0) {
				State = ViewControllerState.Fetching;
				// Waits one frame so the scroller's visible index range is current before it is
				// scanned.
				yield return null;
				int startIndex = -1;
				bool pageDown = true; //if detected we go up or down
				int i = scroller.StartDataIndex;
				while(i <= scroller.EndDataIndex) {
					if(i < Scores.Count) {
						ILeaderboardScore score = Scores[i];
						if(score == null) {
							startIndex = i;
							int nextIndex = i + 1;
							if(nextIndex < Scores.Count) {
								score = Scores[nextIndex];
								if(score != null) {
									// When the next slot is already loaded, the gap lies above it,
									// so the page is loaded upward from here.
									pageDown = false;
								}
							}
							break;
						}
					}
					else {
						Log.Error(string.Format("LeaderboardViewController.LoadNextPage() attempt to read out of range index {0}", i));
					}
					i++;
				}
				if(startIndex > -1) {
					LoadPage(startIndex, pageDown);
				}
				else {
					State = ViewControllerState.Ready; //had nothing to load
				}
			}
		}

		#region IEnhancedScrollerDelegate
		/// <summary>
		/// Get the number of cells from the assigned Scores, works with EnhancedScrollerCellView so can be shared
		/// </summary>
		override public int GetNumberOfCells(EnhancedScroller scroller) {
			if(Scores == null) {
				return 0;
			}
			return Scores.Count;
		}
		/// <summary>
		/// Get the cell view associated with cellViewPrefab
		/// </summary>
		/// 
		override public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
			LeaderboardCellView cellView = scroller.GetCellView(cellViewPrefab) as LeaderboardCellView;
			cellView.name = "Cell " + dataIndex.ToString();
			return cellView;
		}
		override protected void CellViewVisibilityChanged(EnhancedScrollerCellView cellView) {
			LeaderboardCellView view = cellView as LeaderboardCellView;
			if(cellView.active) {
				ILeaderboardScore score = null;
				if(view.dataIndex < Scores.Count) {
					score = Scores[view.dataIndex];
				}
				else {
					Log.Error(string.Format("LeaderboardViewController.CellViewVisibilityChanged({0}) view.dataIndex {1} outside of Scores range", cellView, view.dataIndex));
				}
				// Data is assigned even when this slot is still null; the cell fills in when Ready
				// triggers DoAssignData after the page arrives.
				view.AssignData(Scores, LeaderboardKind);
				if(score == null) {
					if(Scores.Count > 0) {
						StartCoroutine(LoadNextPage());
					}
				}
			}
			else {
				view.Reset();
			}
		}
		#endregion
	}
}
