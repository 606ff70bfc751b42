// Stand-in for the UI parts of the UnityEngine namespace: Canvas, CanvasGroup and RectOffset.
namespace UnityEngine
{
    /// <summary>The root of a UI; with no renderer it only keeps its settings, sized to the screen.</summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
        public float planeDistance { get; set; } = 100f;
        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
    }

    /// <summary>Alpha and interaction flags for a UI subtree.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get => a; set => a = Mathf.Clamp01(value); }
        float a = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    [System.Serializable]
    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public RectOffset() { }
    }
}
