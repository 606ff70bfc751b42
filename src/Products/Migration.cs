using System;
using UnityEngine;

namespace BRIREVAN.Products {
	/// <summary>
	/// Migration.
	/// </summary>
	public class Migration : IMigration  {
		/// <summary>
		/// Gets the settings from build property.
		/// </summary>
		/// <value>The settings from build.</value>
		public Version From { get; set; }

		/// <summary>
		/// Gets the build from settings.
		/// </summary>
		/// <value>The build from settings.</value>
		public Version To { get; set; }

	    /// <summary>
	    /// Initializes a new instance of the <see cref="BRIREVAN.Products.Migration"/> class.
	    /// </summary>
	    public Migration() {
			// An empty stored version leaves From at the default Version.
			string version = Settings.GetString(SettingsKey.Version);
			
			if (!string.IsNullOrEmpty(version)) {
				From = new Version(version);
			}
			else {
				From = new Version();
			}
			
			// Null when Product cannot load its version asset.
			To = Product.Instance.Version;
	    }

		/// <summary>
		/// Migrate this instance.
		/// </summary>
		public virtual void Migrate() {
			// Compares version strings, so any difference, including a downgrade, saves To. With
			// no version asset there is nothing to save.
			if (To != null && From.version != To.version) {
				Debug.Log(string.Format("Migration.Migrate() calling To.Save() from this={0}", this));
				To.Save();
			}
		}

	    /// <summary>
	    /// Returns a <see cref="System.String"/> that represents the current <see cref="BRIREVAN.Products.Migration"/>.
	    /// </summary>
	    /// <returns>A <see cref="System.String"/> that represents the current <see cref="BRIREVAN.Products.Migration"/>.</returns>
	    public override string ToString() {
	        return string.Format("{0}, From {1}, To {2}", base.ToString(), From, To);
	    }
	}
}
