// Stand-in for UnityEngine.UI Graphic, MaskableGraphic, Text and Image: plain holders of what they would draw.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string m_Text = "";

        /// <summary>The string shown; null reads back as empty, as in Unity.</summary>
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public int resizeTextMaxSize { get; set; } = 40;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }
}
