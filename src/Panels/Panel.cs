/*
 * A UI panel that requires an Animator and a CanvasGroup. It exposes an id derived from its
 * GameObject name and remembers which object was selected on it, so PanelController can restore
 * that selection.
 */
using System;
using BRIREVAN.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace BRIREVAN.Panels {
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(CanvasGroup))]
    public class Panel: BehaviourBase {
        #region Public
        public string Id {
            get {
                return GetId();
            }
        }

        public GameObject Selected {
            get;
            set;
        }

        public Animator animator;
        #endregion
        #region Internal
        private string id;

        /// <summary>
        /// The id is computed once from the name in upper case and then cached, so renaming the
        /// GameObject later does not change it. ToString prints the cached field, which is empty
        /// until Id is first read.
        /// </summary>
        private string GetId() {
            if (string.IsNullOrEmpty(id)) {
                id = name.ToUpper();
            }
            return id;
        }

        public override string ToString() {
            return string.Format("{0}, id {1}", base.ToString(), id);
        }
        #endregion
    }
}
