namespace BRIREVAN.Scrollers
{
    using BRIREVAN.UI;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// View controller no data.
    /// </summary>
    public class ViewControllerNoData : BehaviourBase
    {
        /// <summary>
        /// The spinner.
        /// </summary>
        public GameObject spinner;

        /// <summary>
        /// No data available text object as child of this transform.
        /// </summary>
        public Text textNoData;

        /// <summary>
        /// Reference to an informational button.
        /// </summary>
        public Button buttonInfo;
    }
}
