using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using EventHandler=BRIREVAN.Events.EventHandler;

using BRIREVAN.Boards;
using BRIREVAN.Events;
using BRIREVAN.Extensions;
using BRIREVAN.Network;
using BRIREVAN.Players;

namespace BRIREVAN.Campaigns {
	/// <summary>
	/// Core entity pattern.
	/// Provides logic for CampaignFlow, i.e. track the CampaignState (Loading, Ready, Playing, Paused, Stopped, ...)
	/// Handles events for pause/resume/stop campaign.
	/// </summary>
	public class CampaignNetworkHandler : EventHandler {
		/// <summary>
		/// Stores the network state of the local participant
		/// </summary>
		protected NetworkParticipantState state;

		public CampaignNetworkHandler() {

		}

		/// <summary>
		/// <see cref="state"/>
		/// </summary>
		public NetworkParticipantState State {
			get {
				return GetState();
			}
			set {
				SetState(value);
			}
		}

		/// <summary>
		/// Null when the manager, controller or participant is missing; SetState() checks for this
		/// before mirroring state.
		/// </summary>
		NetworkParticipant Participant {
			get {
				if (NetworkManager != null && NetworkManager.NetworkController != null && NetworkManager.NetworkController.Participant != null) {
					return NetworkManager.NetworkController.Participant;
				}
				return null;
			}
		}

		#region Events

		protected override void OnEnable() {
			base.OnEnable();
			// Reset on each enable so the first real transition raises a
			// NetworkParticipantStateEvent.
			State = NetworkParticipantState.New;
		}

		/// <summary>
		/// !override opportunity - EventHandler.SubscribeEvents() [SubscribeEvents gets called from OnEnable()]
		/// </summary>
		public override void SubscribeEvents() {
			Events.AddListener<NetworkConnectedEvent>(OnNetworkConnected);
			Events.AddListener<NetworkDisconnectedEvent>(OnNetworkDisconnected);
			Events.AddListener<NetworkParticipantAddedEvent>(OnNetworkParticipantAdded);
			Events.AddListener<NetworkParticipantRemovedEvent>(OnNetworkParticipantRemoved);
			Events.AddListener<NetworkParticipantReadyEvent>(OnNetworkParticipantReady);
		}

		/// <summary>
		/// These are attached on connect and removed on disconnect; UnsubscribeEvents() also
		/// removes them so disabling detaches both sets.
		/// </summary>
		public virtual void SubscribeNetworkEvents() {
			Events.AddListener<GameControllerInitializedEvent>(OnGameControllerInitialized);
			Events.AddListener<MoveResolvedEvent>(OnMoveResolved);
			Events.AddListener<BoardMoveCommandEvent>(OnBoardMoveCommand);
			Events.AddListener<NetworkSyncEvent>(OnNetworkSync);
			Events.AddListener<NetworkMoveStartEvent>(OnNetworkMoveStart);
			Events.AddListener<NetworkMoveEvent>(OnNetworkMove);
		}

		/// <summary>
		/// !override opportunity - EventHandler.UnsubscribeEvents() [UnsubscribeEvents gets called from OnDisable()]
		/// </summary>
		public override void UnsubscribeEvents() {
			Events.RemoveListener<NetworkConnectedEvent>(OnNetworkConnected);
			Events.RemoveListener<NetworkDisconnectedEvent>(OnNetworkDisconnected);
			Events.RemoveListener<NetworkParticipantAddedEvent>(OnNetworkParticipantAdded);
			Events.RemoveListener<NetworkParticipantRemovedEvent>(OnNetworkParticipantRemoved);
			Events.RemoveListener<NetworkParticipantReadyEvent>(OnNetworkParticipantReady);
			UnsubscribeNetworkEvents();
		}

		public virtual void UnsubscribeNetworkEvents() {
			Events.RemoveListener<GameControllerInitializedEvent>(OnGameControllerInitialized);
			Events.RemoveListener<MoveResolvedEvent>(OnMoveResolved);
			Events.RemoveListener<BoardMoveCommandEvent>(OnBoardMoveCommand);
			Events.RemoveListener<NetworkSyncEvent>(OnNetworkSync);
			Events.RemoveListener<NetworkMoveStartEvent>(OnNetworkMoveStart);
			Events.RemoveListener<NetworkMoveEvent>(OnNetworkMove);
		}

		/// <summary>
		/// when a participant enters a campaign, do something
		/// try to sync start...
		/// - participant does DropIn, gets MoveStartEvent twice!!
		///		DropIn->OnGameControllerInitialized->(DoInitialLevelSetup) => MoveResolveEvent
		///		then raise MoveStartEvent (doit again)
		/// - server does DropIn, needs to MoveStart all participants
		///		DropIn->OnGameControllerInitialized->(DoInitialLevelSetup) => MoveResolveEvent
		///		then raise MoveStartEvent (just chill and let clients send moves)
		/// - client is dropped in
		///		read IdentityString
		///		DropIn->OnGameControllerInitialized->(DoInitialLevelSetup) => MoveResolveEvent
		///		then raise MoveStartEvent (doit again)
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnGameControllerInitialized(GameControllerInitializedEvent e) {
			// The initial level setup counts as a resolved move, so the first checksum and ready
			// report are sent.
			DoMoveResolved();
		}

		/// <summary>
		/// every time a move is resolved & the player can control the board, update each network participant
		/// note this means each participant will get a ParticipantPlayerReady event for the player each PPM
		/// but only the last one will go thru to the server...
		///
		/// per PPM any player can get control at any time, so need to checksum the snapshots between them
		/// so track last snapshot from other players
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnMoveResolved(MoveResolvedEvent e) {
			// MoveEndEvent goes out before the checksum and ready report for this move.
			Events.Raise(new MoveEndEvent() { Campaign = Game.Campaign });
			DoMoveResolved();
		}

		/// <summary>
		/// Every time a move is resolved, send a checksum to the server and update our state
		/// </summary>
		protected virtual void DoMoveResolved() {
			string snapshot = Game.Snapshot;
			// Each peer checksums its own snapshot; the server later compares every ready
			// participant's CRC with its own.
			Participant.CRC = snapshot.CRC();
			switch (NetworkManager.Mode) {
				case NetworkMode.Server:
					// Only the first resolved move while Loading sends the snapshot; switching to
					// Syncing stops later moves from resending it.
					if (State == NetworkParticipantState.Loading) {
						State = NetworkParticipantState.Syncing;
						NetworkManager.NetworkController.SendToParticipant(new NetworkSyncEvent() { Snapshot = snapshot });
						foreach (NetworkParticipant participant in NetworkManager.NetworkController.Participants) {
							participant.State = NetworkParticipantState.Syncing;
						}
					}
					break;

				case NetworkMode.Client:
					// do nothing - this one is for our local simulator
					break;

				case NetworkMode.None:
					break;

				default:
					Log.Error($"CampaignNetworkHandler.OnMoveResolved() unhandled NetworkManager.Mode {NetworkManager.Mode}", gameObject);
					break;
			}

			// Sent in every mode, so each resolved move needs a fresh ready report before the
			// server starts the next move.
			NetworkManager.NetworkController.SendToServer(new NetworkParticipantReadyEvent() { CRC = Participant.CRC });
		}

		protected virtual void OnNetworkParticipantReady(NetworkParticipantReadyEvent e) {
			NetworkParticipant participant = NetworkManager.NetworkController.FindParticipant(e.From);
			participant.State = NetworkParticipantState.Ready;
			participant.CRC = e.CRC;

			bool ready = false;
			// Ready only when every listed participant has reported Ready; a CRC mismatch is
			// logged but does not block the start.
			List<NetworkParticipant> participants = NetworkManager.NetworkController.Participants.Where(p => p.State == NetworkParticipantState.Ready).ToList();
			if (participants.Count == NetworkManager.NetworkController.Participants.Count) {
				if (NetworkManager.Mode == NetworkMode.Server) {
					foreach (NetworkParticipant p in participants) {
						if (p.CRC != Participant.CRC) {
							Log.Error($"CampaignNetworkHandler.OnNetworkParticipantReady() p.CRC {p.CRC}, Server CRC {Participant.CRC}, CRC mismatch, client is not sync'd with server", gameObject);
						}
					}
				}

				ready = true;
			}

			switch (NetworkManager.Mode) {
				case NetworkMode.Server:
					// all participants are ready
					if (ready) {
						// The server broadcasts MoveStart only once all participants are ready.
						NetworkManager.NetworkController.SendToParticipant(new NetworkMoveStartEvent());
					}
					break;
				case NetworkMode.Client:
					// client should still be ready from before
					// but should not be able to send a move to the server
					// until the server tells the client MoveStart
					break;
				case NetworkMode.None:
					break;
				default:
					Log.Error($"CampaignNetworkHandler.OnNetworkParticipantReady() unhandled NetworkManager.Mode {NetworkManager.Mode}", gameObject);
					break;
			}

			if (ready) {
				State = NetworkParticipantState.Ready;
			}
		}

		/// <summary>
		/// when server says we are ready, we are ready
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnNetworkMoveStart(NetworkMoveStartEvent e) {
			foreach (NetworkParticipant participant in NetworkManager.NetworkController.Participants) {
				// Clearing everyone to Waiting means a new round of ready reports is needed before
				// the next MoveStart.
				participant.State = NetworkParticipantState.Waiting;
			}
			Events.Raise(new MoveStartEvent() { Campaign = Game.Campaign });
		}

		protected virtual void OnBoardMoveCommand(BoardMoveCommandEvent e) {
			// Moves replayed from the network arrive with Handled false, so only locally made
			// moves by an owned player are sent, which avoids echoing them back.
			if (e.Handled && NetworkManager.IsOwner(e.Player)) {
				// send to server
				NetworkManager.NetworkController.SendToServer(new NetworkMoveEvent() { PlayerId = e.Player.Id, MoveFrom = e.From, MoveTo = e.To });
			}
		}

		/// <summary>
		/// a move came in from the network,
		/// raise a BoardMoveCommandEvent on the handled event if there are no lowerscript errors,
		/// so that the local PlayerHandler for the player will do the move
		///
		/// the server will also forward the move to all clients (star topology)
		/// </summary>
		protected virtual void OnNetworkMove(NetworkMoveEvent e) {
			// The server applies the move for players it owns and relays it to the other peers; a
			// client simply replays every move it receives.
			if (NetworkManager.Mode == NetworkMode.Server) {
				bool valid = true;
				if (valid) {
					foreach (NetworkParticipant p in NetworkManager.NetworkController.Participants) {
						NetworkParticipant participant = p;
						// the mover's own peer has made the move already
						if (participant.PlayerId == e.PlayerId) {
							continue;
						}
						IPlayer player = Game.Campaign.Players.Find(_player => _player.Id == participant.PlayerId);
						if (player != null) {
							// raise BoardMoveCommandEvent with Handled == false, will call IPlayer.ControlBoard()
							if (NetworkManager.IsOwner(player)) {
								Events.Raise(new BoardMoveCommandEvent() { Handled = false, From = e.MoveFrom, To = e.MoveTo });
							} else {
								// forward move to non-owning partcipants
								NetworkManager.NetworkController.SendToParticipant(new NetworkMoveEvent() { PlayerId = e.PlayerId, MoveFrom = e.MoveFrom, MoveTo = e.MoveTo }, p);
							}
						} else {
							Log.Error($"CampaignNetworkHandler.OnNetworkMove({e}) unable to find player for partcipant {participant}", gameObject);
						}
					}
				}
			} else {
				// raise BoardMoveCommandEvent with Handled == false,
				// local player will sim the move
				Events.Raise(new BoardMoveCommandEvent() { Handled = false, From = e.MoveFrom, To = e.MoveTo });
			}
		}

		protected virtual void OnNetworkConnected(NetworkConnectedEvent e) {
			SubscribeNetworkEvents();
			State = NetworkParticipantState.Waiting;
		}

		protected virtual void OnNetworkDisconnected(NetworkDisconnectedEvent e) {
			UnsubscribeNetworkEvents();
			State = NetworkParticipantState.Disconnected;
		}

		protected virtual void OnNetworkParticipantAdded(NetworkParticipantAddedEvent e) {
			// Loading begins when the participant count equals the Builder's Local plus Remote
			// players, so Builder must be set first; only the server creates the campaign.
			if (CampaignFactory.Builder.ParticipantPlayers.Count == NetworkManager.NetworkController.Participants.Count) {
				State = NetworkParticipantState.Loading;

				// this is the server, start campaign synchronization
				if (NetworkManager.Mode == NetworkMode.Server) {
					Game.NewCampaign(CampaignFactory.Builder);
				}
			}
		}

		protected virtual void OnNetworkParticipantRemoved(NetworkParticipantRemovedEvent e) {
			// Any removal drops back to Waiting until the participant count matches again.
			State = NetworkParticipantState.Waiting;
		}

		/// <summary>
		/// client received a sync event from server, sync up and go!
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnNetworkSync(NetworkSyncEvent e) {
			if (NetworkManager.Mode == NetworkMode.Client) {
				State = NetworkParticipantState.Syncing;
				// The server's snapshot is saved before resuming, so the client resumes from the
				// server's board.
				Game.Save(e.Snapshot);
				Game.ResumeCampaign(CampaignFactory.Builder);
			}
		}
		#endregion

		#region state accessor/mutators
		/// <summary>
		/// !override opportunity - Accessor (get) for the <see cref="state"/> state
		/// </summary>
		protected virtual NetworkParticipantState GetState() {
			return state;
		}

		/// <summary>
		/// !override opportunity - Mutator (set) for the <see cref="state"/> state
		/// </summary>
		protected virtual void SetState(NetworkParticipantState value) {
			// Setting the same value does nothing; a change is mirrored to the participant before
			// the event is raised.
			if (state != value) {
				state = value;

				if (Participant != null) {
					Participant.State = state;
				}

				Events.Raise(new NetworkParticipantStateEvent() { State = State });
			}
		}
		#endregion
		public override string ToString() {
			return $"{base.ToString()}";
		}
	}
}
