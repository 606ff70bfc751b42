namespace BRIREVAN.Boards
{
    using UnityEngine;

    using BRIREVAN.Animations;
    using BRIREVAN.Events;
    using BRIREVAN.UI;

    public class BoardOverlay : EventHandler
    {
        public MessageText messageText;

        private void Awake()
        {
            if (messageText == null)
            {
#if UNITY_EDITOR
                Debug.LogError("BoardOverlay.Awake() Board handler cannot be null");
#endif
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            messageText.Hide();
        }

        public override void SubscribeEvents()
        {
            Events.AddListener<GameStateEvent>(OnGameState);
            Events.AddListener<BoardOverlayMessageEvent>(OnBoardOverlayMessage);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<GameStateEvent>(OnGameState);
            Events.RemoveListener<BoardOverlayMessageEvent>(OnBoardOverlayMessage);
        }

        public virtual void OnClose()
        {
            messageText.Hide();
        }

        protected virtual void OnBoardOverlayMessage(BoardOverlayMessageEvent e)
        {
            messageText.OnUpdate(e.Message);
        }

        protected virtual void OnGameState(GameStateEvent e)
        {
            switch(e.State)
            {
                case GameState.Ready:
                    break;

                case GameState.LevelUp:
                    break;

                case GameState.NewLevel:
                break;

                case GameState.GameOver:
                break;
            }
        }
    }
}
