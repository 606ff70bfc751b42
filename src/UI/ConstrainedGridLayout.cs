/*
 * A grid layout with a set number of columns that sizes each cell so the grid fills the rect after
 * padding and spacing.
 */
using UnityEngine;
using UnityEngine.UI;


namespace BRIREVAN.UI
{
    [ExecuteInEditMode]
    [AddComponentMenu("Layout/Constrained Grid Layout Group", 152)]
    public class ConstrainedGridLayout : GridLayoutGroup
    {

        [SerializeField]
        private int columns = 1;


        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();

            float columnCount = -1;
            float rowCount = -1;

            columnCount = columns;
            // Zero or negative columns are treated as one.
            if (columnCount <= 0f)
            {
                columnCount = 1f;
            }
            
            // Counts every child, inactive ones included; with 7 children and 3 columns, 7 / 3 =
            // 2.33 rounds up to 3 rows, and each cell gets a third of the remaining width and
            // height.
            rowCount = Mathf.CeilToInt(transform.childCount / columnCount);
            float parentHeight = rectTransform.rect.height - ((rowCount - 1) * spacing.y) - (padding.top + padding.bottom);
            float parentWidth = rectTransform.rect.width - ((columnCount - 1) * spacing.x) -  (padding.right + padding.left );
            this.cellSize = new Vector2((parentWidth/columnCount), (parentHeight/rowCount));
        }

    }
}
