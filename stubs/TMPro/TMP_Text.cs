// Stand-in for TextMesh Pro text components (TMPro.TMP_Text, TextMeshProUGUI, TextMeshPro): holders of their text and colour.
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>Base of the TextMesh Pro text components; the colour comes from Graphic.</summary>
    public abstract class TMP_Text : MaskableGraphic
    {
        public string m_text = "";

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }
    }

    /// <summary>TextMesh Pro text on a UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>TextMesh Pro text in the world.</summary>
    public class TextMeshPro : TMP_Text
    {
    }
}
