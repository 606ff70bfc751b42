/*
 * Shows the score of the campaign player whose Id equals playerId and tints the badge with that
 * player's colour. It finds the player when enabled, or on a Ready game state if the game or
 * campaign did not exist yet. After that it updates the score text from board score events for
 * that id.
 */
using BRIREVAN.Events;
using BRIREVAN.Network;
using BRIREVAN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BRIREVAN.Players {
    public class PlayerScore : EventHandler {
        #region Inspector
        public ScoreText score;
        public Image badge;
        public string playerId = "P1";
        #endregion
        #region Internal
        /// <summary>
        /// Without a game and campaign it only logs, and the later Ready state event runs
        /// OnGameReady.
        /// </summary>
        protected override void OnEnable() {
            base.OnEnable();
            if (Game == null || Game.Campaign == null) {
                Log.Error("PlayerScore.OnEnable() playerId={0} game or campaign is not ready", playerId);
                return;
            }

            OnGameReady();
        }

        public override void SubscribeEvents() {
            Events.AddListener<GameStateEvent>(OnGameState);
            Events.AddListener<BoardScoreEvent>(OnBoardScore);
        }

        public override void UnsubscribeEvents() {
            Events.RemoveListener<GameStateEvent>(OnGameState);
            Events.RemoveListener<BoardScoreEvent>(OnBoardScore);
        }

        /// <summary>
        /// Hides this object when no player has the id or the player's Kind is None. The stored
        /// score is pushed only when the object stays visible.
        /// </summary>
        protected virtual void OnGameReady() {
            player = Game.Campaign.Players.Find(p => {
                return p.Id == playerId;
            });

            if (player == null) {
                gameObject.SetActive(false);
            } else {
                gameObject.SetActive(player.Kind != PlayerKind.None);
                badge.color = player.Color;
            }

            if (gameObject.activeSelf && player != null) {
                score.OnUpdate(player.Score);
            }
        }

        protected virtual void OnGameState(GameStateEvent e) {
            GameState state = e.State;
            switch (state) {
                case GameState.Ready: {
                        OnGameReady();
                    }
                    break;
            }
        }

        /// <summary>
        /// Uses the score carried by the event's player, not the player found in OnGameReady.
        /// </summary>
        protected virtual void OnBoardScore(BoardScoreEvent e) {
            if (e.Player.Id == playerId) {
                score.OnUpdate(e.Player.Score);
            }
        }

        private IPlayer player;
        #endregion
    }
}
