using LitJson;

namespace BRIREVAN.Products {
	/// <summary>
	/// Version of the product or of the stored data, e.g. "2.0.8". Read from the Resources text
	/// "&lt;ProductCode&gt;/Version" and stored under SettingsKey.Version as {"version":"2.0.8"}.
	/// </summary>
	public class Version {
		/// <summary>
		/// The version text; "0.0.0" when nothing is known (no stored version).
		/// </summary>
		public string version = "0.0.0";

		/// <summary>
		/// Initializes a new instance of the <see cref="BRIREVAN.Products.Version"/> class as 0.0.0.
		/// </summary>
		public Version() {
		}

		/// <summary>
		/// Reads the JSON written by <see cref="Serialize"/>, or a bare version text such as "2.0.8".
		/// </summary>
		/// <param name="data">JSON or version text.</param>
		public Version(string data) {
			string text = data.Trim();
			if (text.StartsWith("{")) {
				JsonData json = JsonMapper.ToObject(text);
				version = (string)json["version"];
			}
			else {
				version = text;
			}
		}

		/// <summary>
		/// Stores this version as the version of the saved data.
		/// </summary>
		public void Save() {
			Settings.SetString(SettingsKey.Version, Serialize(false));
			Settings.Save();
		}

		/// <summary>
		/// {"version":"..."}; on one line (a recording's first line) unless prettyPrint.
		/// </summary>
		public string Serialize(bool prettyPrint = false) {
			JsonWriter writer = new JsonWriter();
			writer.PrettyPrint = prettyPrint;
			writer.WriteObjectStart();
			writer.WritePropertyName("version");
			writer.Write(version);
			writer.WriteObjectEnd();
			return writer.ToString();
		}

		public override string ToString() {
			return version;
		}
	}
}
