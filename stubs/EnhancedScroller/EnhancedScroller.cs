// Stand-in for the EnhancedScroller plug-in (EnhancedUI.EnhancedScroller): a recycling list whose delegate supplies
// the cell count, sizes and views. The viewport is taken to show every cell, so all cells are active after ReloadData.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>Supplies the scroller's data.</summary>
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);

        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);

        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);

    /// <summary>A cell of the list; views with the same cellIdentifier are recycled for one another.</summary>
    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public string cellIdentifier;

        [NonSerialized]
        public int cellIndex;

        [NonSerialized]
        public int dataIndex;

        [NonSerialized]
        public bool active;
    }

    public class EnhancedScroller : MonoBehaviour
    {
        public enum TweenType
        {
            immediate,
            easeInCubic
        }

        private readonly List<EnhancedScrollerCellView> activeViews = new List<EnhancedScrollerCellView>();
        private readonly List<EnhancedScrollerCellView> recycledViews = new List<EnhancedScrollerCellView>();
        private readonly List<float> cellStarts = new List<float>();
        private float scrollPosition, tweenFrom, tweenTo, tweenTime, tweenElapsed;
        private TweenType tweenType;

        /// <summary>Called when a cell view becomes active or inactive.</summary>
        public CellViewVisibilityChangedDelegate cellViewVisibilityChanged;

        public IEnhancedScrollerDelegate Delegate { get; set; }

        public int NumberOfCells
        {
            get { return Delegate == null ? 0 : Delegate.GetNumberOfCells(this); }
        }

        /// <summary>First data index with an active view.</summary>
        public int StartDataIndex { get; private set; }

        /// <summary>Last data index with an active view (-1 when there is none).</summary>
        public int EndDataIndex { get; private set; } = -1;

        /// <summary>True while dragged (never, in the stand-in: there is no pointer drag).</summary>
        public bool IsScrolling { get; private set; }

        /// <summary>True while a JumpToDataIndex tween runs.</summary>
        public bool IsTweening { get; private set; }

        /// <summary>Recycles all views, then asks the delegate for the cells and activates a view for each.</summary>
        public void ReloadData()
        {
            foreach (EnhancedScrollerCellView view in activeViews.ToArray())
            {
                Recycle(view);
            }
            activeViews.Clear();

            cellStarts.Clear();
            float position = 0;
            int count = NumberOfCells;
            for (int i = 0; i < count; i++)
            {
                cellStarts.Add(position);
                position += Delegate.GetCellViewSize(this, i);
            }
            cellStarts.Add(position);
            scrollPosition = Mathf.Clamp(scrollPosition, 0, position);

            StartDataIndex = 0;
            EndDataIndex = count - 1;
            for (int i = 0; i < count; i++)
            {
                AddCellView(i);
            }
        }

        /// <summary>A view for the prefab's cellIdentifier: a recycled one, or a new instance of the prefab.</summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            EnhancedScrollerCellView view = recycledViews.Find(v => v != null && v.cellIdentifier == cellPrefab.cellIdentifier);
            if (view != null)
            {
                recycledViews.Remove(view);
                return view;
            }
            GameObject go = Instantiate(cellPrefab.gameObject, transform);
            return go.GetComponent<EnhancedScrollerCellView>();
        }

        /// <summary>
        /// Scrolls so that the cell of dataIndex (at cellOffset of its size) sits at the start, optionally tweened
        /// over tweenTime seconds. scrollerOffset (a fraction of the viewport) and useSpacing have no effect: the
        /// viewport shows all, and cells have no spacing.
        /// </summary>
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0, float cellOffset = 0, bool useSpacing = true,
            TweenType tweenType = TweenType.immediate, float tweenTime = 0f)
        {
            if (cellStarts.Count < 2)
            {
                return;
            }
            int index = Mathf.Clamp(dataIndex, 0, cellStarts.Count - 2);
            float size = cellStarts[index + 1] - cellStarts[index];
            float target = Mathf.Clamp(cellStarts[index] + cellOffset * size, 0, cellStarts[cellStarts.Count - 1]);
            if (tweenType == TweenType.immediate || tweenTime <= 0)
            {
                scrollPosition = target;
                IsTweening = false;
                return;
            }
            tweenFrom = scrollPosition;
            tweenTo = target;
            this.tweenTime = tweenTime;
            this.tweenType = tweenType;
            tweenElapsed = 0;
            IsTweening = true;
        }

        /// <summary>Stops any movement and settles on the start of the nearest cell.</summary>
        public void Snap()
        {
            IsScrolling = false;
            IsTweening = false;
            if (cellStarts.Count < 2)
            {
                return;
            }
            int nearest = 0;
            for (int i = 1; i < cellStarts.Count - 1; i++)
            {
                if (Math.Abs(cellStarts[i] - scrollPosition) < Math.Abs(cellStarts[nearest] - scrollPosition))
                {
                    nearest = i;
                }
            }
            scrollPosition = cellStarts[nearest];
        }

        /// <summary>The ScrollRect's value-changed handler: brings the active views in line with the cells.</summary>
        public void _ScrollRect_OnValueChanged(Vector2 value)
        {
            int count = NumberOfCells;
            foreach (EnhancedScrollerCellView view in activeViews.ToArray())
            {
                if (view == null || view.dataIndex >= count)
                {
                    activeViews.Remove(view);
                    if (view != null) Recycle(view);
                }
            }
            for (int i = 0; i < count; i++)
            {
                if (!activeViews.Exists(v => v.dataIndex == i))
                {
                    AddCellView(i);
                }
            }
            activeViews.Sort((a, b) => a.dataIndex.CompareTo(b.dataIndex));
            StartDataIndex = 0;
            EndDataIndex = count - 1;
        }

        private void Update()
        {
            if (!IsTweening)
            {
                return;
            }
            tweenElapsed = Mathf.MoveTowards(tweenElapsed, tweenTime, Time.deltaTime);
            float t = tweenElapsed / tweenTime;
            if (tweenType == TweenType.easeInCubic)
            {
                t = t * t * t;
            }
            scrollPosition = tweenFrom + (tweenTo - tweenFrom) * t;
            if (tweenElapsed >= tweenTime)
            {
                scrollPosition = tweenTo;
                IsTweening = false;
            }
        }

        private void AddCellView(int dataIndex)
        {
            EnhancedScrollerCellView view = Delegate.GetCellView(this, dataIndex, dataIndex);
            view.cellIndex = dataIndex;
            view.dataIndex = dataIndex;
            view.active = true;
            view.transform.SetParent(transform, false);
            view.transform.SetSiblingIndex(dataIndex);
            view.gameObject.SetActive(true);
            activeViews.Add(view);
            if (cellViewVisibilityChanged != null)
            {
                cellViewVisibilityChanged(view);
            }
        }

        private void Recycle(EnhancedScrollerCellView view)
        {
            if (view == null)
            {
                return;
            }
            view.active = false;
            if (cellViewVisibilityChanged != null)
            {
                cellViewVisibilityChanged(view);
            }
            view.gameObject.SetActive(false);
            recycledViews.Add(view);
        }
    }
}
