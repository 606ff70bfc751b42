using BRIREVAN.Events;
using BRIREVAN.Extensions;
using BRIREVAN.Products;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BRIREVAN.UI
{
    // Used to enable / disable behaviours bespoked per platform
    // Uses BitMaskAttribute to supply a nice dropdown list to select which platform flags to exclude functionality on
        public class BehaviourPlatformController : BehaviourBase
        {
            // Reference to behavior to enable / disable.
            public MonoBehaviour behaviour;

            // Limits by platform.
            [BitMask(typeof(PlatformFlags))]
            public PlatformFlags platformsExcluded;

            public BehaviourPlatformController() { }

            #region MonoBehaviour Lifecycle

            /// <summary>
            /// Runs once. Flags changed after Awake have no effect until the object is loaded
            /// again.
            /// </summary>
            private void Awake()
            {
                bool disableBehaviour = false;

                // A flag counts only on its own platform: Standalone on any desktop, StandaloneWin
                // on Windows.
                disableBehaviour |= platformsExcluded.HasFlag(PlatformFlags.Standalone) && ApplicationHelper.IsDesktop();
                disableBehaviour |= platformsExcluded.HasFlag(PlatformFlags.StandaloneWin)
                    && (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor);

                // A missing reference is logged and nothing is toggled.
                if (behaviour != null)
                {
                    behaviour.enabled = !disableBehaviour;
                }
                else
                {
                    Log.Error(string.Format("BehaviourPlatformController.Awake() behaviour is null"));
                }
            }

            #endregion
        }
    }
