using TMPro;
using UnityEngine;

namespace BRIREVAN.UI
{
    /// <summary>
    /// Base of the components that drive the text (TextMesh Pro) on their game object.
    /// </summary>
    public class BaseText : MonoBehaviour
    {
        private TMP_Text text;

        /// <summary>
        /// The text component on this game object, looked up on first use.
        /// </summary>
        public TMP_Text Text
        {
            get
            {
                if (text == null)
                {
                    text = GetComponent<TMP_Text>();
                }
                return text;
            }
        }
    }
}
