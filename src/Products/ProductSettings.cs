using UnityEngine;

namespace BRIREVAN.Products {
	/// <summary>
	/// Product settings.
	/// </summary>
	public class ProductSettings : BehaviourBase {
		/// <summary>
		/// Packages need a fixed product name.
		/// </summary>
		public string productName;

		/// <summary>
		/// The bundle identifier.
		/// </summary>
		public string bundleIdentifier;

		/// <summary>
		/// BRIREVAN.com short URL used for sharing on social networks.
		/// </summary>
		[Tooltip("BRIREVAN.com short URL used for sharing on social networks")]
		public string url;

		/// <summary>
		/// BRIREVAN.com short FAQ URL FAQ.
		/// </summary>
		[Tooltip("BRIREVAN.com short FAQ URL FAQ")]
		public string urlFAQ;
		
		/// <summary>
		/// BRIREVAN.com short url level editing FAQ.
		/// </summary>
		[Tooltip("BRIREVAN.com short URL level editing FAQ")]
		public string urlLevelEditor;

		/// <summary>
		/// The AppId.
		/// </summary>
		[Header("Steamworks")]
		public string steamAppId;

		/// <summary>
		/// The application id.
		/// </summary>
		[Header("Google Play")]
		public string androidApplicationId;

		/// <summary>
		/// The public licence key.
		/// </summary>
		public string androidPublicLicenseKey;

		/// <summary>
		/// You can only obtain that key after your application has been put online.
		/// </summary>
		[Header("Soomla")]
		public string storeManagerSecretKey;

		/// <summary>
		/// The cloud project identifier.
		/// </summary>
		[Header("Unity Cloud (Ads, Analytics, ...)")]
		public string cloudProjectId;

		/// <summary>
		/// The product flags.
		/// </summary>
		[Header("Product Feature Flags")]
		[BitMask(typeof(ProductFlags))]
		public ProductFlags productFlags = 
			ProductFlags.Achievements | 
			ProductFlags.Analytics;
	}
}
