using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Extensions;

namespace BRIREVAN.Commands
{
    /// <summary>
    /// Command event naming a prefab resource to load.
    /// </summary>
    public class LoadPrefabCommandEvent : CommandEvent
    {
        #region Accessors

        public string Resource { get; set; }

        #endregion 

        /// <summary>
        /// The summary includes the resource name.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}, Resource {1}", base.ToString(), Resource);
        }
    }
}
