using UnityEngine;

namespace BRIREVAN.Grids
{
    /// <summary>
    /// Abstract presentation of one grid tile. VertexCell is the concrete implementation.
    /// </summary>
    public abstract class GridCell : MonoBehaviour
    {
        #region Gizmos
        public void OnDrawGizmos()
        {
        }
        #endregion

        /// <summary>
        /// Gets or sets the color
        /// </summary>
        public abstract Color Color { get; set; }

        /// <summary>
        /// Gets the dimensions of the cell as if it were on a (0,0) origin
        /// </summary>
        public abstract Vector2 Dimensions { get; }

        /// <summary>
        /// Used internally to push any changed fields onto the presentation
        /// </summary>
        /// <param name="forceUpdate"></param>
        public abstract void __UpdatePresentation(bool forceUpdate);

        /// <summary>
        /// Sets the angle of the cell around the Y axis
        /// </summary>
        /// <param name="angle"></param>
        public abstract void SetAngle(float angle);

        /// <summary>
        /// Adds the angle to the cell around the Y axis
        /// </summary>
        /// <param name="angle"></param>
        public abstract void AddAngle(float angle);
    }
}
