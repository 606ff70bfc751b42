/*
 * Sizes grid cells so the children fill the rect, using a column count picked by screen shape.
 * Each horizontal layout pass runs the base calculation first. It then reads IsVertical to choose
 * verticalColumns or horizontalColumns, derives the row count from the child count, and writes
 * cellSize for the inherited grid logic to use when it places children.
 */
using BRIREVAN.Events;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

namespace BRIREVAN.UI
{
    [AddComponentMenu("Layout/Dynamic Grid Layout Group", 152), ExecuteInEditMode]
    public class DynamicGridLayout : GridLayoutGroup
    {
        [SerializeField]
        public ScreenOrientation verticalWhen = ScreenOrientation.Portrait;

        public int horizontalColumns = 8;
        public int verticalColumns = 4;

        public bool IsVertical { get { return GetIsVertical(); } }

        public override void CalculateLayoutInputHorizontal()
        {
            // call parent calcs
            base.CalculateLayoutInputHorizontal();

            var rows = -1f;
            var cols = -1f;

            var vert = IsVertical;

            // assign cols/rows based on orientation
            if (vert)
            {
                cols = verticalColumns;
            }
            else
            {
                cols = horizontalColumns;
            }

            // we don't want zero
            if (cols <= 0)
            {
                // Clamping to one column keeps the division below and the spacing sums defined.
                cols = 1;
            }

            // cols is a float, so the division keeps its fraction and CeilToInt rounds a partial
            // row up: 10 children in 4 columns give 2.5, so 3 rows.
            rows = Mathf.CeilToInt(transform.childCount / cols);

            // get space for vert and horiz
            float parentHeight = rectTransform.rect.height - ((rows - 1) * spacing.y) - (padding.top + padding.bottom);
            // Gaps between columns and the side padding come off first: width 800, 4 columns,
            // spacing 10 and padding 20 on each side leave 730, so each cell is 182.5 wide.
            float parentWidth = rectTransform.rect.width - ((cols - 1) * spacing.x) - (padding.right + padding.left);

            // divy up the space and assign to what will be used by base
            this.cellSize = new Vector2(parentWidth / cols, parentHeight / rows);
        }

        private bool GetIsVertical()
        {
            bool vert;

            // A square screen falls to the else branch. The result is true only when verticalWhen
            // matches the screen's shape, so any other orientation value gives false.
            if (UnityEngine.Screen.width > UnityEngine.Screen.height)
            {
                vert = verticalWhen == ScreenOrientation.Landscape ? true : false;
            }
            else
            {
                vert = verticalWhen == ScreenOrientation.Portrait ? true : false;
            }

            return vert;
        }
    }
}
