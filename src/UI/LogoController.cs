/*
 * Builds a two-line rich-text logo with the brand in small type above the upper-cased product
 * code. The large size is chosen first from the product code's length and then adjusted by the
 * LogoSize set in the inspector. All of this runs once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using BRIREVAN.Products;

namespace BRIREVAN.UI {
	/// <summary>
	/// Logo text with the brand above the product code, sized by product code length.
	/// </summary>
	public class LogoController : BehaviourBase {

		public enum LogoSize
		{
			Small,
			Medium,
			Large,
			XLarge
		}

		//--------------------------------------------------------------------------------
		// Public
		//

		public string stringBrand;
		public Text textLogo;
		public LogoSize logoSize;


		//--------------------------------------------------------------------------------
		// MonoBehaviour lifecycle methods
		//

        private void Awake () {
			// Brand text defined by text element in scene
			int smallTextSize = 18;
			// The starting value of 40 is kept when the code length falls outside 3 to 6; in that
			// case an error is logged but the logo is still built.
			int largeTextSize = 40;
			string productCode = Product.ProductCode.ToString().ToUpper();

			switch (productCode.Length) {
				case 3:
				case 4:
					largeTextSize = 40;
					break;
				case 5:
					// For example, a five-character code starts at 32, and LogoSize.Large adds 5,
					// giving 37.
					largeTextSize = 32;
					break;
				case 6:
					largeTextSize = 30;
					break;
				default:
					Log.Error(string.Format("LogoController.Awake() unexpected product text size"));
					break;
			}

			switch (logoSize) {
				case LogoSize.Small:
					largeTextSize -= 5;
					break;
				case LogoSize.Medium:
					break;
				case LogoSize.Large:
					largeTextSize += 5;
					break;
				case LogoSize.XLarge:
					largeTextSize += 10;
					break;
				default:
					Log.Error(string.Format("LogoController.Awake() unexpected LogoSize"));
					break;
			}

			// The maximum best-fit size is set to the computed large size.
			textLogo.resizeTextMaxSize = largeTextSize;
			// The brand is fixed at size 18 on the first line and the product code uses the
			// computed size on the second.
			textLogo.text = string.Format("<size={0}>{1}</size>\n<size={2}>{3}</size>", smallTextSize, stringBrand, largeTextSize, productCode);
		}
	}
}
