/*
 * Keeps keyboard and controller focus on a level-up panel. On Start and on every scene-open event,
 * Refresh asks the base container for the input mode in use. For keyboard or controller it selects
 * the first enabled selectable under a configured container, or else under the panel itself; mouse
 * mode selects nothing. SubscribeEvents and UnsubscribeEvents each call the base first and then
 * add or remove the same scene-open listener.
 */
using UnityEngine;

using BRIREVAN.Events;
using BRIREVAN.Tips;
using BRIREVAN.Extensions;
using BRIREVAN.Localization;
using BRIREVAN.UI;

namespace BRIREVAN.Levels
{
	public class LevelUpPanel 
		: UIContainer
	{
        #region Fields
        /// <summary>
        /// Optional root searched for the first selection; when it is null, the panel's own
        /// GameObject is searched instead.
        /// </summary>
        public GameObject selectableContainerDefault;
        #endregion
        #region Behaviour
        protected virtual void Start()
        {
            Refresh();
        }
        #endregion
        #region EventSubscriber
        public override void SubscribeEvents()
		{
			base.SubscribeEvents();
			Events.AddListener<Events.UI.SceneOpenEvent>(OnSceneOpen);
        }
		public override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();
			Events.RemoveListener<Events.UI.SceneOpenEvent>(OnSceneOpen);
		}
		private void OnSceneOpen(Events.UI.SceneOpenEvent e)
		{
			Refresh();
		}
		#endregion
		protected virtual void Refresh()
		{
            ConfigureInputMode();
		}
        /// <summary>
        /// The base call turns the mode passed in (None by default) into the mode actually used,
        /// and that resolved mode is what the method returns.
        /// </summary>
        protected override InputMode ConfigureInputMode(InputMode mode = InputMode.None)
        {
            mode = base.ConfigureInputMode(mode);
            switch (mode)
            {
                case InputMode.Mouse:
                    // NOTE: there is nothing to select
                    break;
                case InputMode.Keyboard:
                case InputMode.Controller:
                    // NOTE: for controller users, we select the first item of the menu
                    GameObject go = null;
                    if (selectableContainerDefault != null)
                    {
                        go = FindFirstEnabledSelectable(selectableContainerDefault);
                    }
                    else
                    {
                        go = FindFirstEnabledSelectable(gameObject);
                    }

                    // When no enabled selectable is found, the current selection is left as it is.
                    if (go != null)
                    {
                        SetSelected(go);
                    }
                    break;
                default:
                    // The unexpected-mode error is logged only while Game is non-null.
                    if (Game != null)
                    {
                        Log.Error(string.Format("LevelUpPanel.ConfigureInputMode({0}) unexpected InputMode", mode));
                    }
                    break;
            }
            return mode;
        }
    }
}
