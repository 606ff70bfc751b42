/*
 * Connects the event system to iCloud key-value storage on iOS. Initialize parents the
 * iCloudManager singleton under this object and starts the HandleOutbox coroutine, and
 * SubscribeEvents and UnsubscribeEvents attach and detach the two iCloud callbacks. An outgoing
 * CloudEvent is serialized to JSON, compressed and written as a string under its CloudKey name. An
 * incoming value is checked for a known key, decompressed, deserialized and raised as an event.
 * Writes and key requests do nothing while no iCloudManager instance exists or the manager is
 * Disabled.
 */
using BRIREVAN.Events;
using BRIREVAN.Network;
using BRIREVAN.Serializers;
using System;
using System.ComponentModel;

namespace BRIREVAN.Cloud.IOS
{
	public class CloudManager : BRIREVAN.Cloud.CloudManager
	{
		public override void Initialize()
		{
			base.Initialize();

			iCloudManager.Instance.transform.SetParent(this.transform);
			StartCoroutine(HandleOutbox());
		}

		public override void SubscribeEvents()
		{
			base.SubscribeEvents();

			iCloudManager.OnCloudInitAction += OnCloudInitAction;
			iCloudManager.OnCloudDataReceivedAction += OnCloudDataReceivedAction;
		}

		public override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();

			iCloudManager.OnCloudInitAction -= OnCloudInitAction;
			iCloudManager.OnCloudDataReceivedAction -= OnCloudDataReceivedAction;
		}

		/// <summary>
		/// Only failures are reported: a result with an Error logs its code and description as a
		/// warning, one without an Error logs a generic warning, and a null result logs an error.
		/// </summary>
		protected virtual void OnCloudInitAction(ISN_Result result)
		{
			if (result != null)
			{
				if (result.IsSucceeded)
				{
				}
				else if (result.Error != null)
				{
					Log.Warning(string.Format("IOS.CloudManager.OnCloudInitAction(result: {0}) failed. result.Error.Code={1}, result.Error.Description={2}", result, result.Error.Code, result.Error.Description));
				}
				else
				{
					Log.Warning(string.Format("IOS.CloudManager.OnCloudInitAction(result: {0}) failed. No error result returned", result));
				}
			}
			else
			{
				Log.Error(string.Format("IOS.CloudManager.OnCloudInitAction() ISN_Result reference is null. Init failed."));
			}
		}

		private void OnCloudDataReceivedAction(iCloudData data)
		{
			if (data.IsEmpty)
			{
				Log.Warning(string.Format("IOS.CloudManager.OnCloudDataReceivedAction() data is empty"));
			}
			else
			{
				// Enum.Parse throws when data.key is not a CloudKey member name, so values stored
				// under any other key are logged here and never reach ReceiveMessage.
				try
				{
					CloudKey cloudKey = (CloudKey)Enum.Parse(typeof(CloudKey), data.key);
					ReceiveMessage(data.stringValue);
				}
				catch (Exception e)
				{
					Log.Error(string.Format("IOS.CloudManager.OnCloudDataReceivedAction() failed to parse data.key {1} with {0}", data.key, e.ToString()));
				}
			}
		}

		protected virtual void SetString(string key, string data)
		{
			if (iCloudManager.HasInstance && !Disabled)
			{
				iCloudManager.Instance.setString(key, data);
			}
		}

		protected virtual void SetData(string key, byte[] data)
		{
			if (iCloudManager.HasInstance && !Disabled)
			{
				iCloudManager.Instance.setData(key, data);
			}
		}

		public override void RequestKey(string key)
		{
			if (iCloudManager.HasInstance && !Disabled)
			{
				iCloudManager.Instance.requestDataForKey(key);
			}
		}

		protected override void SendMessage(CloudEvent e)
		{
			try
			{
				string message = JsonSerializer.Serialize<CloudEvent>(e, false);
				string data = Zip.CompressString(message);

				// An empty compression result is logged and nothing is stored, rather than writing
				// an empty value under the key.
				if (!string.IsNullOrEmpty(data))
				{
					SetString(e.CloudKey.ToString(), data);
				}
				else
				{
					Log.Error(string.Format("IOS.CloudManager.SendMessage(e: {0}) failed to compress string {1}", e, message));
				}
			}
			catch (Exception exception)
			{
				Log.Error(string.Format("IOS.CloudManager.SendMessage(e: {0}) failed with {1}", e, exception.ToString()));
			}
		}

		private void ReceiveMessage(string message)
		{
			// Failures are caught and logged here, so a bad payload raises no event and no
			// exception reaches the iCloud callback.
			try
			{
				string data = Zip.DecompressString(message);

				if (!string.IsNullOrEmpty(data))
				{
					CloudEvent e = JsonSerializer.Deserialize<CloudEvent>(data);
					Events.Raise(e);
				}
				else
				{
					Log.Error(string.Format("IOS.CloudManager.ReceiveMessage() failed to decompress message {0}", message));
				}
			}
			catch (Exception exception)
			{
				Log.Error(string.Format("IOS.CloudManager.ReceiveMessage() failed with {0}", exception.ToString()));
			}
		}
	}
}
