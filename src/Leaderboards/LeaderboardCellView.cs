using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using BRIREVAN.Scrollers;
using UnityEngine;
using UnityEngine.UI;
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using BRIREVAN.UI;

namespace BRIREVAN.Leaderboards {
	/// \ingroup Platform
	/// <summary>
	/// UI element for scrolling Leaderboard scores in a BRIREVAN.Scrollers.ViewControllerBase
	/// </summary>
	public class LeaderboardCellView : CellViewBase {
		/// \brief
		/// Reference to text element for rank
		public Text textRank;
		/// \brief
		/// Reference to text element for user id
		public Text textUserId;
		/// \brief
		/// Reference to text element for player score
		public Text textScore;
		/// \brief
		/// Reference to text element for the moves of the recording
		public Text textPlayback;
		/// \brief
		/// Reference to button for receiving and raising LeaderboardPlaybackScoreRecordingEvent as a result of OnPlayback()
		public SelectableController buttonPlayback;
		/// \brief
		/// Reference to container object of stars so we can turn it off when not desired.  Doesn't seem to support Image.enabled being set false
		public GameObject starContainer;
		/// \brief
		/// Reference to the first star used to indicate rank via Score.Stars
		public Image stars1;
		/// \brief
		/// Reference to the second star used to indicate rank via Score.Stars
		public Image stars2;
		/// \brief
		/// Reference to the third star used to indicate rank via Score.Stars
		public Image stars3;

		/// \brief
		/// List of scores assigned via AssignData()
		/// \details
		/// List of scores to show on the leaderboard
		public List<ILeaderboardScore> Scores { get; set; }
		/// \brief
		/// Score for active dataIndex if Scores is valid and dataIndex is within range, otherwise returns null
		public ILeaderboardScore Score {
			get {
				ILeaderboardScore score = null;
				if(Scores != null) {
					// dataIndex is only checked against Count, not against zero, so a negative
					// index would reach the list indexer and throw.
					if(dataIndex < Scores.Count) {
						score = Scores[dataIndex];
					}
				}
				return score;
			}
		}
		/// \brief
		/// LeaderboardKind assigned via AssignData()
		/// \details
		/// Identifies what kind of leaderboards are being shown
		public LeaderboardKind LeaderboardKind { get; set; }

		/// \copydoc BRIREVAN::Events::EventHandler::SubscribeEvents()
		override public void SubscribeEvents() {
			base.SubscribeEvents();
			EventManager.Instance.AddListener<ViewControllerStateEvent>(OnViewControllerState);
		}
		/// \copydoc BRIREVAN::Events::EventHandler::UnsubscribeEvents()
		override public void UnsubscribeEvents() {
			base.UnsubscribeEvents();
			EventManager.Instance.RemoveListener<ViewControllerStateEvent>(OnViewControllerState);
		}

		/// \brief
		/// Invoked on ViewControllerStateEvent events for any IViewController
		protected virtual void OnViewControllerState(ViewControllerStateEvent e) {
			switch (e.State) {
				case ViewControllerState.Ready:
					// Cells that became visible before their score arrived get filled once the
					// controller reports Ready.
					DoAssignData();
					break;
				case ViewControllerState.Fetching:
					break;
				default:
					break;
			}
		}

		/// \copydoc BRIREVAN::Scrollers::CellViewBase::Reset()
		override public void Reset() {
			//Clear out all the UI text!
			textRank.text = string.Empty;
			textUserId.text = string.Empty;
			textScore.text = string.Empty;
			textPlayback.text = string.Empty;

			// The container is hidden as well as each star, because the star images alone cannot
			// be switched off.
			starContainer.SetActive(false);
			stars1.gameObject.SetActive(false);
			stars2.gameObject.SetActive(false);
			stars3.gameObject.SetActive(false);
		}

		/// \brief
		/// Assign UI data using Score property at dataIndex
		/// \param scores
		/// \parblock
		/// Assigned to Scores to access valid ILeaderboardScore objets via dataIndex
		/// 
		/// See also ViewControllerBase.Scores
		/// \endparblock
		/// \param leaderboardKind
		/// \parblock
		/// Identifies what kind of leaderboards are being shown
		/// 
		/// See also BRIREVAN::Leaderboards::LeaderboardKind, ViewControllerBase.LeaderboardKind
		/// \endparblock
		public void AssignData(List<ILeaderboardScore> scores, LeaderboardKind leaderboardKind) {
			this.Scores = scores;
			this.LeaderboardKind = leaderboardKind;
			DoAssignData();
		}

		/// \brief
		/// Assign UI using LeaderboardScore at Scores[dataIndex]
		protected void DoAssignData() {
			ILeaderboardScore score = Score;
			if(score != null) {
				// Skips the refresh when the name is unchanged, so a cell that Ready reassigns for
				// the same score keeps its text and stars. Reset must clear textUserId or a
				// recycled cell showing the same user would never be redrawn.
				if(textUserId.text != score.UserName) {
					textUserId.text = score.UserName;
					textRank.text = score.Rank.ToString();
					textScore.text = score.Value.ToString();

					buttonPlayback.Interactable = score.HasRecording;

					// AssignStars only switches stars on, so this relies on Reset having turned
					// them all off first; otherwise a recycled cell could keep a third star from
					// an earlier score.
					AssignStars();

					// A score without a moves entry reports int.MinValue, shown here as an empty
					// field rather than that number.
					if(score.Moves != LeaderboardScore.DetailFieldMissing) {
						textPlayback.text = string.Format("{0}", score.Moves);
					}
					else {
						textPlayback.text = string.Empty;
					}
				}
			}
		}

		/// \brief
		/// Triggers playback of a LeaderboardScore recording
		/// \details
		/// Invoked via a BRIREVAN::UI::SelectableController element such as a Button element
		/// Raises a LeaderboardPlaybackScoreRecordingEvent event
		public void OnPlayback() {
			ILeaderboardScore score = Score;
			if(score != null) {
				// The wait screen is opened before the playback event is raised, so whichever
				// handler takes the recording is expected to close it.
				EventManager.Instance.Raise(new MenuOpenEvent() { ScreenId = ScreenId.ModalWait });
				EventManager.Instance.Raise(new LeaderboardPlaybackScoreRecordingEvent() { Handled = false, LeaderboardKind = this.LeaderboardKind, LeaderboardScore = score });
			}
		}

		/// \brief
		/// Display between 0-3 stars depending on the rank value
		private void AssignStars() {
			// Stars of 0, negative, above 3, or the missing marker int.MinValue all fall to the
			// else branch and hide the container.
			int stars = Score.Stars;
			if(stars == 3) {
				stars3.gameObject.SetActive(true);
				stars2.gameObject.SetActive(true);
				stars1.gameObject.SetActive(true);
				starContainer.SetActive(true);
			}
			else if(stars == 2) {
				stars2.gameObject.SetActive(true);
				stars1.gameObject.SetActive(true);
				starContainer.SetActive(true);
			}
			else if(stars == 1) {
				stars1.gameObject.SetActive(true);
				starContainer.SetActive(true);
			}
			else {
				starContainer.SetActive(false);
			}
		}
	}
}
