/*
 * Screen for choosing LAN hosting or joining: enabling drops any existing connection and fills a
 * loopback host when the field is empty. The handlers set the network mode, and for clients the
 * server address, before moving on.
 */
using UnityEngine.UI;
using BRIREVAN.UI;
using BRIREVAN.Network;
using BRIREVAN.Events;
using BRIREVAN.Events.UI;

namespace BRIREVAN.Screens
{
	public class LANConfigScreen : Screen
	{
		public InputField inputHost;

		protected override void OnEnable()
		{
			base.OnEnable();

			NetworkManager.NetworkController.Disconnect();

			if (string.IsNullOrEmpty(inputHost.text))
			{
				inputHost.text = "127.0.0.1";
			}
		}

		public void OnCreateNew()
		{
			// The mode must be set before level selection, since the launcher screen reads it to
			// decide whether to start a server.
			NetworkManager.Mode = NetworkMode.Server;
			Game.SelectLevel();
		}

		public void OnJoin()
		{
			// The typed host becomes the server address, and then the launcher screen is opened to
			// connect to it.
			NetworkManager.Mode = NetworkMode.Client;
			NetworkManager.NetworkController.ServerAddress = inputHost.text;
			Events.Raise(new MenuOpenEvent() { ScreenId = ScreenId.LANLauncher });
		}

		public void OnConnect()
		{
			NetworkManager.Mode = NetworkMode.Client;
			NetworkManager.NetworkController.ServerAddress = inputHost.text;
			Events.Raise(new MenuOpenEvent() { ScreenId = ScreenId.LANLauncher });
		}
	}
}
