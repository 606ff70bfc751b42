// Stand-in for UnityEngine.UI layout (ILayoutElement, LayoutElement, LayoutGroup, GridLayoutGroup, LayoutRebuilder): size holders whose calculation hooks run on a rebuild.
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour, ILayoutElement
    {
        public virtual float minHeight { get; set; } = -1f;
        public virtual float preferredWidth { get; set; } = -1f;
        public virtual float preferredHeight { get; set; } = -1f;

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour, ILayoutElement
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();

        public RectOffset padding { get => m_Padding; set => m_Padding = value; }
        protected RectTransform rectTransform => transform as RectTransform;

        public virtual void CalculateLayoutInputHorizontal() { }
        public abstract void CalculateLayoutInputVertical();
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; } = Vector2.zero;

        public override void CalculateLayoutInputVertical() { }
    }

    public static class LayoutRebuilder
    {
        /// <summary>Runs the layout calculation of every active layout component in the rect's tree,
        /// children before parents as Unity does (here at once rather than at the end of the frame).</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null || !rect.gameObject.activeInHierarchy) return;
            var elements = rect.GetComponentsInChildren<ILayoutElement>()
                .Where(e => !(e is Behaviour b) || b.isActiveAndEnabled).Reverse().ToArray();
            foreach (var e in elements) e.CalculateLayoutInputHorizontal();
            foreach (var e in elements) e.CalculateLayoutInputVertical();
        }
    }
}
