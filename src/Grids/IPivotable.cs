using UnityEngine;

namespace BRIREVAN.Grids
{
    /// <summary>
    /// Something docked on a cell by its pivot rather than by its origin.
    /// </summary>
    public interface IPivotable
    {
        /// <summary>
        /// Offset of the pivot from the object's origin, in local units.
        /// </summary>
        Vector3 Pivot { get; }
    }
}
