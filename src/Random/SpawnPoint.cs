/*
 * Holds a spawn point's id and its shuffle bag, either as an attached object or only by id, and
 * round-trips both through LitJson. When an attached bag has an id, that id overrides the stored
 * one, so serialization writes the live bag's id. Reset is passed on to the attached bag.
 */
using System;

namespace BRIREVAN.Random
{
	/// <summary>
	/// Spawn point definition. <see cref="ISpawnPoint"/>
	/// </summary>

	public class SpawnPoint : IJsonSerializable, IResetable, ISpawnPoint
	{
		string shuffleBagId;

		public SpawnPoint(){}

		public SpawnPoint(string id)
		{
			Id = id;
		}

		public string Id { get; set; }

		public ShuffleBag ShuffleBag { get; set; }

		public string ShuffleBagId
		{ 
			get
			{
				if (ShuffleBag != null && !String.IsNullOrEmpty(ShuffleBag.Id))
					return ShuffleBag.Id;
				return shuffleBagId;
			}
			set
			{
				shuffleBagId = value;
			}
		}

		public void Reset()
		{
			if (ShuffleBag != null)
				ShuffleBag.Reset ();
		}

		public LitJson.JsonWriter Writer(LitJson.JsonWriter writer)
		{
			// Null or empty values are omitted, and Deserialize then leaves the matching property
			// unchanged.
			if (!String.IsNullOrEmpty (Id)) {
				writer.WritePropertyName ("id");
				writer.Write (Id);
			}
			if (!String.IsNullOrEmpty (ShuffleBagId)) {
				writer.WritePropertyName ("shuffleBagId");
				writer.Write (ShuffleBagId);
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
				if (data.Keys.Contains("id") && data["id"] != null) Id = (string)data["id"];
				// Only the id is restored here, so the ShuffleBag object stays unset until
				// something assigns it.
				if (data.Keys.Contains("shuffleBagId") && data["shuffleBagId"] != null) ShuffleBagId = (string)data["shuffleBagId"];
				result = true;
			}
			catch (System.Exception e) {Log.Error(String.Format("SpawnPoint.Deserialize() failed with {0}", e.ToString()));}
			return (result); 
		}

		public override string ToString ()
		{
			return String.Format ("{0}, {1}, {2}", base.ToString(), Id, ShuffleBag);
		}
	}
}
