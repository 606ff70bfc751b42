namespace BRIREVAN.Scrollers
{
    using BRIREVAN.Commands;
    using UnityEngine;

    /// <summary>
    /// Command to focus the cell view showing a given data index.
    /// </summary>
    public class CellViewFocusCommandEvent : CommandEvent
    {
        #region Public

        /// <summary>
        /// This is an index into the scroller's data, not the recycled cell index. It is compared
        /// with CellViewBase.dataIndex.
        /// </summary>
        public int DataIndex { get; set; }

        #endregion

        #region Object

        public override string ToString()
        {
            return string.Format("{0}, DataIndex {1}", base.ToString(), DataIndex);
        }

        #endregion
    }
}
