using BRIREVAN.Serializers;
using UnityEngine;
using BRIREVAN.Extensions;
using BRIREVAN.Levels;
using BRIREVAN.Events;
using BRIREVAN.Themes;
using BRIREVAN.Ads;
using BRIREVAN.Network;
using BRIREVAN.Analytics;
using BRIREVAN.Achievements;
using BRIREVAN.Audio;

namespace BRIREVAN.Products {
	/// <summary>
	/// Product.
	/// </summary>
	public class Product : ScriptableObject, IResetable {
		/// <summary>
		/// The asset path.
		/// </summary>
		const string AssetPath = "Assets/Resources";

		/// <summary>
		/// The name of the asset.
		/// </summary>
		const string AssetName = "Product";

		/// <summary>
		/// The asset extension.
		/// </summary>
		const string AssetExtension = ".asset";
		
		/// <summary>
		/// The product code construction uses this to know who you are.
		/// </summary>
		public static ProductCode ProductCode = ProductCode.Zen;
		
		/// <summary>
		/// The settings.
		/// </summary>
		ProductSettings productSettings;
		
		/// <summary>
		/// Gets or sets the product settings.
		/// </summary>
		/// <value>The product settings.</value>
		public ProductSettings ProductSettings { get { return GetProductSettings(); } set { SetProductSettings(value); } }

		/// <summary>
		/// The theme.
		/// </summary>
		public Theme Theme;

		/// <summary>
		/// The version.
		/// </summary>
		Version version;
		
		/// <summary>
		/// Gets the version.
		/// </summary>
		/// <value>The version.</value>
		public Version Version { get { return GetVersion(); } }

		/// <summary>
		/// The migration.
		/// </summary>
		IMigration migration;
		
		/// <summary>
		/// Gets the migration.
		/// </summary>
		/// <value>The migration.</value>
		public IMigration Migration { get { return GetMigration(); } }

		/// <summary>
		/// Gets or sets the analytics manager.
		/// </summary>
		/// <value>The analytics.</value>
		public AnalyticsManager AnalyticsManager { get; set; }
		
		/// <summary>
		/// Gets or sets the achievement manager.
		/// </summary>
		/// <value>The achievements.</value>
		public AchievementManager Achievements { get; set; }
		
		/// <summary>
		/// Gets or sets the network manager.
		/// </summary>
		/// <value>The network manager.</value>
		public NetworkManager NetworkManager { get; set; }

		/// <summary>
		/// Gets or sets the unity ads.
		/// </summary>
		/// <value>The unity ads.</value>
		public UnityAdManager UnityAds { get; set; }

		/// <summary>
		/// Gets or sets the audio manager.
		/// </summary>
		/// <value>The audio manager.</value>
		public AudioManager AudioManager { get; set; }

		/// <summary>
		/// The parent container used to hold prefabs created by this instance.
		/// </summary>
		GameObject parent;

		/// <summary>
		/// The instance.
		/// </summary>
		static Product instance;
		
		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static Product Instance {
			// Lazily loads the "Product" asset from Resources. Without one, a blank in-memory
			// instance is used and its fields keep their defaults.
			get {
				if (instance == null) {
					instance = Resources.Load(AssetName) as Product;
					if (instance == null) {
						instance = ScriptableObject.CreateInstance<Product>();
					}
				}
				return instance;
			}
		}

		/// <summary>
		/// Load the specified settings.
		/// </summary>
		/// <param name="settings">Settings.</param>
		public void Load(GameObject parent, ApplicationSettings settings) {
			// Reset first drops the cached settings, version and migration, so they reload from
			// Resources under the current ProductCode.
			this.parent = parent;
			this.Reset();
            
			// CreatePrefab returns null when the resource is missing, so each GetComponent here
			// needs its prefab to exist.
			AudioManager = CreatePrefab("AudioManager", this.parent).GetComponent<AudioManager>();

            CreatePrefab("CommandRecorder", this.parent);

			// Analytics needs both the product flag and an application setting that does not
			// disable it.
			if (this.ProductSettings.productFlags.HasFlag(ProductFlags.Analytics) && !settings.AnalyticsDisabled) {
				AnalyticsManager = CreatePrefab("Analytics", this.parent).GetComponent<AnalyticsManager>();
			}

			if (this.ProductSettings.productFlags.HasFlag(ProductFlags.Achievements)) {
				Achievements = CreatePrefab("Achievements", this.parent).GetComponent<AchievementManager>();
			}

			if (this.ProductSettings.productFlags.HasFlag(ProductFlags.UnityAds)) {
				UnityAds = CreatePrefab("UnityAds", this.parent).GetComponent<UnityAdManager>();
			}

			CreatePrefab("CampaignPoetry", this.parent);

			// Only the products that play over the network ship a NetworkManager prefab: the
			// manager, its network controller child and the campaign's network handler.
			NetworkManager = CreatePrefab("NetworkManager", this.parent)?.GetComponent<NetworkManager>();

			ApplicationHelper.UnloadUnusedAssets();
		}

		/// <summary>
		/// Reset this instance.
		/// </summary>
		public void Reset() {
			DestroyPrefab(AnalyticsManager);
			DestroyPrefab(Achievements);
			DestroyPrefab(NetworkManager);
			DestroyPrefab(AudioManager);
			DestroyPrefab(UnityAds);
			// The prefabs no property holds go by the names Load gives them under the parent.
			foreach (string name in new[] { "CommandRecorder", "CampaignPoetry" }) {
				Transform child = parent != null ? parent.transform.Find(name) : null;
				if (child != null) {
					Destroy(child.gameObject);
				}
			}
			// Setting null makes the next ProductSettings read load again from Resources.
			ProductSettings = null;
			version = null;
			migration = null;
			ApplicationHelper.UnloadUnusedAssets();
		}

		/// <summary>
		/// Destroys the prefab.
		/// </summary>
		/// <param name="mb">Mb.</param>
		void DestroyPrefab(MonoBehaviour mb) {
			if (mb != null) {
				Destroy(mb.gameObject);
			}
		}

		/// <summary>
		/// Creates the prefab.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="parent">Parent.</param>
		/// <param name="folder">Folder.</param>
		public static GameObject CreatePrefab(string name, GameObject parent = null, string folder = null) {
			string filename;

			if (string.IsNullOrEmpty(folder)) {
				// Without a folder, prefabs load from the ProductCode folder, e.g.
				// "Zen/AudioManager".
				filename = ProductCode + "/" + name;
			}
			else {
				filename = folder + "/" + name;
			}

			GameObject prefab = Resources.Load(filename) as GameObject;

			if (prefab != null) {
				prefab = GameObject.Instantiate(prefab) as GameObject;
				// Drops the "(Clone)" suffix Unity adds, so lookups by name find it.
				prefab.name = name;

				// Default to GameManager parents.
				if (parent == null) {
					// Without a GameManager this falls back to an object named "Scene". If neither
					// exists, the prefab stays at the scene root.
					if (Singleton<GameManager>.Instance != null) {
						parent = Singleton<GameManager>.Instance.gameObject;
					}
					else {
						parent = GameObject.Find("Scene");
					}
				}
				
				if (parent != null) {
					// true keeps the world position rather than the local one.
					prefab.transform.SetParent(parent.transform, true);
				}
			}

			return prefab;
		}

		/// <summary>
		/// Gets the version.
		/// </summary>
		/// <returns>The version.</returns>
		protected virtual Version GetVersion() {
			// Cached only after a successful load. A missing asset is logged on every call and
			// null is returned each time.
			if (version == null) {
				string filename = string.Format("{0}/Version", ProductCode);
				
				TextAsset data = Resources.Load(filename, typeof(TextAsset)) as TextAsset;
				if (data != null) {
					version = new Version(data.text);
				}
				else {
					Log.Error(string.Format("Product.GetVersion() failed to load version filename={0}", filename));
				}	
			}

			return version;
		}

		/// <summary>
		/// Gets the migration.
		/// </summary>
		/// <returns>The migration.</returns>
		protected virtual IMigration GetMigration() {
			if (migration == null) {
				// Cached until Reset. The class chosen depends on the static ProductCode, not on
				// this instance.
				switch (Product.ProductCode) {
					case ProductCode.Zen:
						migration = new Zen.Migration();
						break;
						
					default:
						migration = new Migration();
						break;
				}
			}

			return migration;
		}


		/// <summary>
		/// Gets the product settings.
		/// </summary>
		/// <returns>The product settings.</returns>
		protected virtual ProductSettings GetProductSettings() {
			// Like GetVersion, a failed load is not cached, and it is logged again on each call.
			if (productSettings == null) {
				string filename = ProductCode + "/ProductSettings";
				productSettings = Resources.Load(filename, typeof(ProductSettings)) as ProductSettings;
				if (productSettings == null) {
					Log.Error(string.Format("Product.GetProductSettings() failed to load from {0}", filename));
				}
			}
			
			return productSettings;
		}

		/// <summary>
		/// Sets the product settings.
		/// </summary>
		/// <returns>The product settings.</returns>
		protected virtual void SetProductSettings(ProductSettings value) {
			productSettings = value;
		}

	    /// <summary>
	    /// Returns a <see cref="System.String"/> that represents the current <see cref="BRIREVAN.Products.Product"/>.
	    /// </summary>
	    /// <returns>A <see cref="System.String"/> that represents the current <see cref="BRIREVAN.Products.Product"/>.</returns>
	    public override string ToString() {
	        return string.Format("{0}, ProductCode {1}", base.ToString(), ProductCode);
	    }
	}
}
