/*
 * Represents one recorded move as a single JSON object through LitJson: turn, timestamp, from and
 * to coordinates, level number, campaign id and a board snapshot. Writer always emits turn and
 * timestamp and emits the rest only when set, and Serialize wraps that output in an object.
 * Deserialize requires a turn and restores whichever optional keys are present. The snapshot is
 * held as a JSON string but is written as nested JSON rather than as a quoted string.
 */
using System;
using BRIREVAN.Extensions;

namespace BRIREVAN.Recorders
{
	/// <summary>
	/// This is a data structure whose fields are to be automatically
	/// serialized to and deserialized from JSON. The deserialized data will be used
	/// to playback a solution to a level. <see cref="RecordPlayer"/> <see cref="IJsonSerializable"/>.
	/// </summary>

	public class Record : IJsonSerializable, IResetable
	{

		public Record ()
		{
			// Reset runs after the field initialisers, so a new record starts at turn 0, not at
			// the initialiser's 1.
			Reset ();
		}


		int turn = 1;
		public int Turn
		{ 
			get
			{
				return (GetTurn ());
			}
			set
			{
				SetTurn (value);
			}
		}

		public string Timestamp{get; set;}

		public Coordinate From{get; set;}

		public Coordinate To{get; set;}

		public int LevelNumber{ get; set; }

		public string CampaignId{ get; set; }

		public string Snapshot{ get; set; }

		public LitJson.JsonWriter Writer(LitJson.JsonWriter writer)
		{
			writer.WritePropertyName("turn");
			writer.Write(Turn);
			writer.WritePropertyName("timestamp");
			// A missing timestamp is filled with the current local time in yyyy-MM-dd HH:mm:ss
			// form at write time. The property itself stays empty.
			if (String.IsNullOrEmpty(Timestamp))
				writer.Write(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			else
				writer.Write(Timestamp);
			if (From != null)
			{
				writer.WritePropertyName("from");
				writer.Write(From.ToString());
			}
			if (To != null)
			{
				writer.WritePropertyName("to");
				writer.Write(To.ToString());
			}
			// Level numbers of zero or below count as unset and are omitted.
			if (LevelNumber > 0) 
			{
				writer.WritePropertyName ("levelNumber");
				writer.Write (LevelNumber);
			}
			if (!String.IsNullOrEmpty(CampaignId))
			{
				writer.WritePropertyName("campaignId");
				writer.Write(CampaignId);
			}
			if (!String.IsNullOrEmpty(Snapshot))
			{
				writer.WritePropertyName("snapshot");
				// Parses the snapshot string and writes the result as a JSON value, so a snapshot
				// that isn't valid JSON makes the parse fail.
				LitJson.JsonMapper.ToJson(LitJson.JsonMapper.ToObject(Snapshot), writer);
			}
			return (writer);
		}

		public string Serialize(bool prettyPrint = true)
		{
			var writer = new LitJson.JsonWriter();
			writer.PrettyPrint = prettyPrint;
			writer.WriteObjectStart();
			writer = Writer (writer);
			writer.WriteObjectEnd();
			return (writer.ToString ()); 
		}

		public bool Deserialize(string json)
		{
			bool result = false;
			try {
				var data = LitJson.JsonMapper.ToObject(json);
				// The turn has no presence check, so a line without it fails, is logged, and the
				// method returns false.
				Turn = (int)data["turn"];
				if (data.Keys.Contains("timestamp") && data["timestamp"] != null) Timestamp = (string)data["timestamp"];
				if (data.Keys.Contains("from") && data["from"] != null) From = new Coordinate((string)data["from"]);
				if (data.Keys.Contains("to") && data["to"] != null) To = new Coordinate((string)data["to"]);
				if (data.Keys.Contains("levelNumber") && data["levelNumber"] != null) LevelNumber = (int)data ["levelNumber"];
				if (data.Keys.Contains("campaignId") && data["campaignId"] != null) CampaignId = (string)data ["campaignId"];
				// Turns the nested snapshot object back into a JSON string, reversing what Writer
				// does.
				if (data.Keys.Contains("snapshot") && data["snapshot"] != null) Snapshot = LitJson.JsonMapper.ToJson(data["snapshot"]);
				result = true;
			}
			catch (Exception e) {Log.Error(String.Format("Record.Deserialize() failed with {0}", e.ToString()));}
			return (result); 
		}

		public void Reset()
		{
			Timestamp = null;
			Turn = 0;
			From = null;
			To = null;
			LevelNumber = 0;
			CampaignId = null;
			Snapshot = null;
		}

		/// <summary>
		/// Gets the turn.
		/// </summary>
		/// <returns>The turn.</returns>
		private int GetTurn()
		{
			return turn;
		}

		/// <summary>
		/// Sets the turn.
		/// </summary>
		/// <param name="value">Value.</param>
		private void SetTurn(int value)
		{
			if (turn != value) 
			{
				turn = value;
			}
		}

		public override string ToString ()
		{
			return String.Format ("{0} Turn {1}, From {2}, To {3}, CampaignId {4}, LevelNumber {5}", base.ToString(), Turn, From, To, CampaignId, LevelNumber);
		}

	}
}
