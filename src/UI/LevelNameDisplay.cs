/*
 * Shows the current level's caption in a TextMesh Pro label, refreshing it when the component is
 * enabled and whenever a GameStateEvent reports GameState.Ready.
 */
using BRIREVAN.Campaigns;
using BRIREVAN.Levels;
using BRIREVAN.Events;
using BRIREVAN.Products;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using BRIREVAN.Commands;

namespace BRIREVAN.UI
{
    ///
    /// LevelNameDisplay
    ///
    public class LevelNameDisplay
        : BRIREVAN.Events.EventHandler
    {
        public TMP_Text levelName;
        public bool showPrefix = false;

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateLevelDisplay();
        }

        // 
        // event handling
        //
        public override void SubscribeEvents() {
            Events.AddListener<GameStateEvent>(OnGameState);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<GameStateEvent>(OnGameState);
        }

        /// <summary>
        /// With showPrefix, Daily levels read "[D] caption", Workshop levels "[W] caption" and any
        /// other kind "[Id] caption". A DesignScore above zero appends a bullseye and the score in
        /// thousands, so 2300 gives 2.3k, inside colour and size tags. Nothing happens when
        /// levelName is unassigned.
        /// </summary>
        public virtual void UpdateLevelDisplay()
        {
            if (levelName != null)
            {
                ILevel level = Game.Campaign.Level;
                string text;
                if (showPrefix)
                {
                    switch(level.Kind)
                    {
                        case LevelKind.Daily: { text = string.Format("[D] {0}", level.Caption); } break;
                        case LevelKind.Workshop: { text = string.Format("[W] {0}", level.Caption); } break;
                        default: { text = string.Format("[{0}] {1}", level.Id, level.Caption); } break;
                    }
                }
                else
                {
                    text = level.Caption;
                }

                if (Game.Campaign.Level.DesignScore > 0)
                {
                    levelName.text = string.Format("{0} <color=#5099F5BF><size=90%>{1}{2}k</size>",
                        text,
                        Glyphs.BullsEye,
                        (Game.Campaign.Level.DesignScore / 1000.0f).ToString());
                }
                else
                {
                    levelName.text = string.Format("{0}", text);
                }
            }
        }

        #region Event Handling

        /// <summary>
        /// Every other game state is ignored.
        /// </summary>
        void OnGameState(GameStateEvent e)
        {
            switch (e.State)
            {
                case GameState.Ready:
                    {
                        UpdateLevelDisplay();
                    }
                    break;
            }
        }

        #endregion
    }
}
