using System;
using UnityEngine;
using UnityEngine.UI;
using BRIREVAN.Players;

namespace BRIREVAN.Campaigns {
	/// <summary>
	/// A reusable class to allow a user-interface configuration of player kinds for a campaign.
	/// Attach a CampaignPlayerConfig to each PlayerN (N=1..Campaign.Players.Count)
	/// This class ties a UI for StartLocalPlay to a CampaignMetadata builder via CampaignFactory.Builder.
	/// </summary>
	[RequireComponent(typeof(Button))]
	public class CampaignPlayerConfig : BehaviourBase {
		/// <summary>
		/// Player1 .. Player4
		/// </summary>
		[SerializeField]
		private string playerId;

		public Text label;

		/// <summary>
		/// The local checkbox for this player
		/// </summary>
		public Toggle checkboxLocal;

		/// <summary>
		/// The AI checkbox for this player
		/// </summary>
		public Toggle checkboxAI;

		/// <summary>
		/// The remote checkbox for this player
		/// </summary>
		public Toggle checkboxRemote;

		/// <summary>
		/// The none checkbox for this player
		/// </summary>
		public Toggle checkboxNone;

		PlayerMetadata playerMetadata;
		/// <summary>
		/// Callbacks ignore changes until Initialize() finishes, so toggles fired while isOn is
		/// set, or before playerMetadata is found, never write Kind.
		/// </summary>
		bool initialized;

		/// <summary>
		/// An accessor/mutator <see cref="playerId"/>
		/// </summary>
		public string PlayerId {
			get {
				return GetPlayerId();
			}
			set {
				SetPlayerId(value);
			}
		}

		/// <summary>
		/// assigned in inspector to checkboxLocal//OnValueChanged
		/// </summary>
		public void OnCheckboxLocal(bool value) {
			if (value && initialized) {
				playerMetadata.Kind = PlayerKind.Local;
			}
		}


		/// <summary>
		/// assigned in inspector to checkboxAI//OnValueChanged
		/// </summary>
		public void OnCheckboxAI(bool value) {
			if (value && initialized) {
				playerMetadata.Kind = PlayerKind.AI;
			}
		}

		/// <summary>
		/// assigned in inspector to checkboxRemote//OnValueChanged
		/// </summary>
		public void OnCheckboxRemote(bool value) {
			if (value && initialized) {
				playerMetadata.Kind = PlayerKind.Remote;
			}
		}
		/// <summary>
		/// assigned in inspector to checkboxNone//OnValueChanged
		/// </summary>
		public void OnCheckboxNone(bool value) {
			if (value && initialized) {
				playerMetadata.Kind = PlayerKind.None;
			}
		}

		void OnEnable() {
			// With no serialized id the component stays uninitialized and its checkbox callbacks
			// do nothing.
			if (string.IsNullOrEmpty(playerId)) {
				return;
			}
			PlayerId = playerId;
			Initialize();
		}

		void OnDisable() {
			// Cleared so a disabled config stops writing; enabling it again reloads from the
			// Builder.
			initialized = false;
		}

		void Initialize() {
			if (string.IsNullOrEmpty(PlayerId)) {
				Log.Error("CampaignPlayerConfig.Initialize() PlayerId is not set");
			}

			if (CampaignFactory.Builder == null) {
				Log.Error($"CampaignPlayerConfig.Initialize() CampaignFactory.Builder is null, unable to continue");
				return;
			}

			// Edits go straight into the Builder's own PlayerMetadata object.
			playerMetadata = CampaignFactory.Builder.Players.Find(p => p.Id == PlayerId);
			if (playerMetadata == null) {
				Log.Error($"CampaignPlayerConfig.Initialize() playerMetadata is null, unable to continue");
				return;
			}

			// All toggles are shown first and then hidden by the rules below, so a reused config
			// does not keep old visibility.
			checkboxLocal.gameObject.SetActive(true);
			checkboxAI.gameObject.SetActive(true);
			checkboxRemote.gameObject.SetActive(true);
			checkboxNone.gameObject.SetActive(true);

			// P1 can only be Local or AI.
			if (PlayerId == "P1") {
				checkboxRemote.gameObject.SetActive(false);
				checkboxNone.gameObject.SetActive(false);
			}
			switch (CampaignFactory.Builder.Kind) {
				case CampaignKind.Solitaire:
					Log.Error($"CampaignPlayerConfig.Initialize() not supported for Campaign.Kind={CampaignFactory.Builder.Kind}");

					break;
				case CampaignKind.LocalPlay:
					// Local play has no remote seats.
					checkboxRemote.gameObject.SetActive(false);
					break;
				case CampaignKind.LANPlay:
					break;
				case CampaignKind.InternetPlay:
					break;

				default:
					Log.Error($"CampaignPlayerConfig.Initialize() unhandled Campaign.Kind={CampaignFactory.Builder.Kind}");
					break;
			}

			// Only the toggle matching the current Kind is switched on.
			checkboxLocal.isOn = playerMetadata.Kind == PlayerKind.Local;
			checkboxAI.isOn = playerMetadata.Kind == PlayerKind.AI;
			checkboxRemote.isOn = playerMetadata.Kind == PlayerKind.Remote;
			checkboxNone.isOn = playerMetadata.Kind == PlayerKind.None;

			initialized = true;
		}

		string GetPlayerId() {
			return playerId;
		}

		void SetPlayerId(string value) {
			playerId = value;
		}
	}
}
