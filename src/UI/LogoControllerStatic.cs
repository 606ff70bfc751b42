using UnityEngine;
using UnityEngine.UI;
using BRIREVAN.Products;

namespace BRIREVAN.UI {
	/// <summary>
	/// Single-line logo text with the brand and the product code.
	/// </summary>
	public class LogoControllerStatic : BehaviourBase {

		//--------------------------------------------------------------------------------
		// Public
		//

		public string brand;
		/// <summary>
		/// This is filled once in Awake as the brand, a space, and the upper-cased product code.
		/// Later changes to brand are not shown.
		/// </summary>
		public Text textProduct;


		//--------------------------------------------------------------------------------
		// MonoBehaviour lifecycle methods
		//

        private void Awake () {
			// Brand text defined by text element in scene
			textProduct.text = string.Format("{0} {1}", brand, Product.ProductCode.ToString().ToUpper());
		}
	}
}
