/*
 * Launcher screen that starts networking when it opens and turns network events into on-screen
 * hints. If the controller is neither connected nor connecting, server mode starts a server and
 * then a client on the same machine, while client mode starts only the client. The six listeners
 * added in SubscribeEvents are removed in the same set by UnsubscribeEvents. Each handler raises a
 * HintEvent with a fixed or formatted text.
 */
using UnityEngine.UI;
using BRIREVAN.UI;
using BRIREVAN.Network;
using BRIREVAN.Events.UI;
using BRIREVAN.Events;
using BRIREVAN.Players;
using BRIREVAN.Campaigns;

namespace BRIREVAN.Screens
{
	public class LANLanucherScreen : Screen
	{
		protected override void OnEnable()
		{
			base.OnEnable();

			var controller = NetworkManager.NetworkController;

			// Skipping while connected or connecting stops a second start when the screen is
			// reopened mid-session.
			if (controller.State != NetworkState.Connected &&
				controller.State != NetworkState.Connecting)
			{
				if (NetworkManager.Mode == NetworkMode.Server)
				{
					// host
					controller.StartServer();
				}
				// Runs in both modes, so a host also joins its own server as a client.
				controller.StartClient();
			}
		}

		public override void SubscribeEvents()
		{
			Events.AddListener<NetworkConnectedEvent>(OnNetworkConnected);
			Events.AddListener<NetworkDisconnectedEvent>(OnNetworkDisconnected);
			Events.AddListener<NetworkSyncEvent>(OnNetworkSync);
			Events.AddListener<NetworkParticipantAddedEvent>(OnNetworkParticipantAdded);
			Events.AddListener<NetworkParticipantDisconnectedEvent>(OnNetworkParticipantDisconnected);
			Events.AddListener<NetworkParticipantReadyEvent>(OnNetworkParticipantReady);
		}

		public override void UnsubscribeEvents()
		{
			Events.RemoveListener<NetworkConnectedEvent>(OnNetworkConnected);
			Events.RemoveListener<NetworkDisconnectedEvent>(OnNetworkDisconnected);
			Events.RemoveListener<NetworkSyncEvent>(OnNetworkSync);
			Events.RemoveListener<NetworkParticipantAddedEvent>(OnNetworkParticipantAdded);
			Events.RemoveListener<NetworkParticipantDisconnectedEvent>(OnNetworkParticipantDisconnected);
			Events.RemoveListener<NetworkParticipantReadyEvent>(OnNetworkParticipantReady);
		}

		protected virtual void OnNetworkConnected(NetworkConnectedEvent e)
		{
			string hint = "Connected";
			EventManager.Instance.Raise(new HintEvent() { Sender = this, Hint = hint });
		}

		protected virtual void OnNetworkDisconnected(NetworkDisconnectedEvent e)
		{
			string hint = "Disconnected";
			EventManager.Instance.Raise(new HintEvent() { Sender = this, Hint = hint });
		}

		protected virtual void OnNetworkSync(NetworkSyncEvent e)
		{
			string hint = "Syncing";
			EventManager.Instance.Raise(new HintEvent() { Sender = this, Hint = hint });
		}

		/// <summary>
		/// Builds the hint from the participant record. An unknown id leaves both fields empty, so
		/// the hint reads " connected []".
		/// </summary>
		protected virtual void OnNetworkParticipantAdded(NetworkParticipantAddedEvent e)
		{
			string IPAddress = string.Empty;
			string Name = string.Empty;

			var participant = NetworkManager.NetworkController.FindParticipant(e.ParticipantId);
			if (participant != null)
			{
				IPAddress = participant.IPAddress;
				Name = participant.Name;

				// shortcut for when you have determined remotely the same player
				if (string.IsNullOrEmpty(Name))
				{
					PlayerMetadata metadata = CampaignFactory.Builder.Players.Find(p => p.Id == participant.PlayerId);
					if (metadata != null)
					{
						Name = metadata.Name;
						participant.Name = Name;
					}
				}
			}

			string hint = string.Format("{0} connected [{1}]", Name, IPAddress);
			EventManager.Instance.Raise(new HintEvent() { Sender = this, Hint = hint });
		}

		protected virtual void OnNetworkParticipantDisconnected(NetworkParticipantDisconnectedEvent e)
		{
			string hint = "Participant disconnected";
			EventManager.Instance.Raise(new HintEvent() { Sender = this, Hint = hint });
		}

		protected virtual void OnNetworkParticipantReady(NetworkParticipantReadyEvent e)
		{
			string hint = "Participant ready";
			EventManager.Instance.Raise(new HintEvent() { Sender = this, Hint = hint });
		}
	}
}
