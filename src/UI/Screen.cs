/*
 * Tracks which UI element the player last selected while this screen is active, and asks for other
 * screens by name. It listens for SelectEvent through the base handler's subscribe and unsubscribe
 * pair, and raises MenuOpenEvent to navigate, leaving the actual opening to whatever handles that
 * event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using System;
using BRIREVAN.Achievements;
using Rewired;
using UnityEngine.UI;

namespace BRIREVAN.UI
{
    [RequireComponent(typeof(Animator))]
    public class Screen : BRIREVAN.Events.EventHandler
    {
        public ScreenState State { get; set; }

        [BitMask(typeof(ScreenFlags))]
        public ScreenFlags Flags;

        public Animator animator;
        public ScreenId id;
        public Background background;
        public GameObject Selected { get; set; }

        public AchievementManager Achievements { get { return AchievementManager.Instance; } }

        public SceneType sceneType;

        protected virtual void Awake()
        {
            if (animator == null)
            {
                Log.Warning(string.Format("Screen.Awake() screen animator is not assigned"));
            }
        }

        public override void SubscribeEvents()
        {
            Events.AddListener<SelectEvent>(OnSelect);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<SelectEvent>(OnSelect);
        }

        protected virtual void OnSelect(SelectEvent e)
        {
            // Selections made while the screen is not Active, or with no selectable, are ignored,
            // so Selected keeps the last element chosen while active.
            if (State == ScreenState.Active && e.Selectable != null)
            {
                Selected = e.Selectable.gameObject;
            }
        }

        public void OpenScreen(string screenName)
        {
            // IsDefined checks the exact, case-sensitive enum name before Parse, so an unknown
            // name is logged instead of throwing.
            if (Enum.IsDefined(typeof(ScreenId), screenName))
            {
                ScreenId screenId = (ScreenId)Enum.Parse(typeof(ScreenId), screenName);
                Events.Raise(new MenuOpenEvent() { ScreenId = screenId });
            }
            else
            {
                Log.Error(string.Format("Screen.OpenScreen(screenId: {0}) ScreenId not found", screenName));
            }
        }

        public override string ToString()
        {
            return string.Format("{0}, Id {1}, Selected {2}", base.ToString(), id, Selected);
        }

        [Serializable]
        public class Background
        {
            public bool overrideTheme;
            /// <summary>
            /// Defaults to opaque white.
            /// </summary>
            public Color color = new Color(1, 1, 1, 1);
            public Sprite sprite;
        }
    }
}
