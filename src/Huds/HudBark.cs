/*
 * Shows short-lived text in the HUD. Barks and pointer hints go into this component's own
 * MessageText. Board scores appear either as pooled pop-ups that fly from the scoring object to
 * the score display, or as a timed sequence in the bark text. Score events that carry a GameObject
 * get a pop-up at once; those without one are queued, and Update starts the DisplayScores
 * coroutine whenever the queue has items and none is running. Board state sets
 * shortCircuitAnimations, which makes the drain show only the newest queued score and drops the
 * waits in both coroutines.
 */
namespace BRIREVAN.Huds
{
    using DG.Tweening;
    using BRIREVAN.Actions;
    using BRIREVAN.Colors;
    using BRIREVAN.Events;
    using BRIREVAN.Boards;
    using BRIREVAN.Extensions;
    using BRIREVAN.Sprites;
    using BRIREVAN.Tips;
    using BRIREVAN.UI;
    using UI = BRIREVAN.Events.UI;
    using System;
    using EventHandler=BRIREVAN.Events.EventHandler;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    [RequireComponent( typeof( MessageText ) )]
    public class HudBark : EventHandler
    {
        /// <summary>
        /// Composite format applied to scores; "n0" groups thousands with no decimals using the
        /// current culture, so 12345 becomes "12,345" under an English culture.
        /// </summary>
        public string scoreFormat = "{0:n0}";
        /// <summary>
        /// Holds score events that have no GameObject; only DisplayScores removes items from it,
        /// and Update watches its count.
        /// </summary>
        public Queue<BoardScoreEvent> scoreDisplayQueue = new Queue<BoardScoreEvent>();

        private MessageText hudBarkText;
        /// <summary>
        /// Handle of the running DisplayScores coroutine, or null when no drain is running; Update
        /// uses the null check so only one drain runs at a time.
        /// </summary>
        private IEnumerator displayScoresHandler;
        /// <summary>
        /// Colour the bark text had on enable, restored before barks and hints because score
        /// display recolours the same text to the player's colour.
        /// </summary>
        private Color defaultColor;

        private Canvas mainCanvas;
        /// <summary>
        /// Set by OnBoardState: true from LevelBonusDone until the next Ready, and read at each
        /// step of DisplayScores and when each Recycle starts.
        /// </summary>
        private bool shortCircuitAnimations = false;

        /// <summary>
        /// Pool key for the score pop-up prefab, built per product from the product code.
        /// </summary>
        public string MessageTextAsset
        {
            get { return Products.Product.ProductCode.ToString() + "/TextBark"; }
        }

        //
        // Unity Monobehaviour messages
        //

        protected override void OnEnable()
        {
            base.OnEnable();

            hudBarkText = GetComponent<MessageText>();
            // Starts the bark text blank and then records its colour, so later recolouring by
            // scores can be undone.
            hudBarkText.Message = string.Empty;
            defaultColor = hudBarkText.Color;

            // Pre-creates pop-ups in the object pool before any score arrives; OnObjectPoolCreate
            // calls it again when a pool is created.
            FillObjectPool();

            // Looks up the canvas by scene path; pop-ups are parented under it and positioned in
            // its anchored coordinates.
            GameObject canvasObject = GameObject.Find("Scene/Canvas");
            if (canvasObject == null)
            {
                Log.Error(string.Format("HudBark.Start() failed to find MainCanvas gameObject"));
            }

            // If the canvas object was not found, canvasObject is null and this line throws after the error
            // is logged.
            mainCanvas = canvasObject.GetComponent<Canvas>();
            if (mainCanvas == null)
            {
                Log.Error(string.Format("HudBark.Start() failed to find MainCanvas"));
            }
        }

        /// <summary>
        /// Disabling stops the drain, so its handle is cleared and Update starts a new one once
        /// enabled again.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            this.displayScoresHandler = null;
        }

        private void Update()
        {
            // Starts a drain only when items are waiting and no drain is recorded; DisplayScores
            // nulls the handle itself when it finishes, and OnDisable nulls it when the component
            // stops.
            if (this.scoreDisplayQueue != null && this.scoreDisplayQueue.Count > 0 && this.displayScoresHandler == null)
            {
                this.displayScoresHandler = DisplayScores();
                StartCoroutine(this.displayScoresHandler);
            }
        }

        //
        // Methods
        //

        protected void FillObjectPool()
        {
            if (ObjectPool != null)
            {
                // Asks for 8 pooled instances of the pop-up prefab.
                ObjectPool.CreatePool(MessageTextAsset, 8);
            }
            else
            {
                Log.Error(string.Format("HudBark.FillObjectPool() ObjectPool not found in scene"));
            }
        }

        public override void SubscribeEvents()
        {
            Events.AddListener<GameStateEvent>( OnGameState );
            Events.AddListener<UI.HudBarkEvent>( OnHudBark );
            Events.AddListener<BoardScoreEvent>( OnBoardScore );
            Events.AddListener<UI.PointerEnterEvent>( OnPointerEnter );
            Events.AddListener<UI.PointerExitEvent>( OnPointerExit );
            Events.AddListener<ObjectPoolCreateEvent>( OnObjectPoolCreate );
            Events.AddListener<BoardStateEvent>( OnBoardState );
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<GameStateEvent>( OnGameState );
            Events.RemoveListener<UI.HudBarkEvent>( OnHudBark );
            Events.RemoveListener<BoardScoreEvent>( OnBoardScore );
            Events.RemoveListener<UI.PointerEnterEvent>( OnPointerEnter );
            Events.RemoveListener<UI.PointerExitEvent>( OnPointerExit );
            Events.RemoveListener<ObjectPoolCreateEvent>( OnObjectPoolCreate);
            Events.RemoveListener<BoardStateEvent>( OnBoardState );
        }

        /// <summary>
        /// Only Ready and LevelBonusDone change the short-circuit flag; every other board state
        /// leaves it as it was.
        /// </summary>
        protected virtual void OnBoardState( BoardStateEvent e )
        {
            switch (e.State)
            {
                case BoardState.Ready:
                    shortCircuitAnimations = false;
                    break;
                case BoardState.LevelBonusDone:
                    shortCircuitAnimations = true;
                    break;
                default:
                    break;
            }
        }

        protected virtual void OnObjectPoolCreate( ObjectPoolCreateEvent e )
        {
            FillObjectPool();
        }

        /// <summary>
        /// Barks use the default colour and go through UpdateText, so they are dropped during
        /// LevelUp and GameOver.
        /// </summary>
        protected virtual void OnHudBark( UI.HudBarkEvent e )
        {
            hudBarkText.Color = defaultColor;
            UpdateText( string.Format( "{0}", e.BarkText ) );
        }

        protected virtual void OnBoardScore( BoardScoreEvent e )
        {
            // Events with a scoring object get a flying pop-up right away; the rest wait in the
            // queue for the bark text.
            if( e.GameObject != null )
            {
                // Assumes the pool was filled by FillObjectPool under the same key.
                MessageText messageText = ObjectPool.Spawn( MessageTextAsset ).GetComponent<MessageText>();

                // Adjust transform before animating:
                // - Parent under MainCanvas (at top), because MessageText animated based on anchoredPosition3D.
                // - Set local scale to 1 for both x, y, and z for localscale (needed because scale stored under objectpool may have changed by last animation).
                // - Set local rotation to identity.
                messageText.transform.SetParent( mainCanvas.gameObject.transform );
                messageText.transform.localScale = Vector3.one;
                messageText.transform.localRotation = Quaternion.identity;
                RectTransform rt = (RectTransform)messageText.transform;
                // Centre anchors and pivot make anchoredPosition measured from the canvas centre,
                // which is the space WorldToCanvasAnchoredPosition results are used in here and
                // the reason Vector3.zero below means the centre.
                rt.anchorMin = new Vector2( 0.5f, 0.5f );
                rt.anchorMax = new Vector2( 0.5f, 0.5f );
                rt.pivot = new Vector2( 0.5f, 0.5f );

                // Converts the scoring object's world position into canvas coordinates, so the
                // pop-up starts over the object that scored.
                rt.anchoredPosition = CanvasExtensions.WorldToCanvasAnchoredPosition( mainCanvas, e.GameObject.transform.position, null );

                string text = string.Format( scoreFormat, e.Score );
                // Pop-ups take the scoring player's colour.
                messageText.Color = e.Player.Color;

                Vector3 destination;
                // Finds the first ScoreText anywhere under the canvas; its position is the
                // pop-up's destination.
                ScoreText scoreText = mainCanvas.GetComponentInChildren<ScoreText>();
                if( scoreText != null )
                {
                    // Set destination position
                    destination = CanvasExtensions.WorldToCanvasAnchoredPosition( mainCanvas, scoreText.transform.position, null );
                }
                else
                {
                    destination = Vector3.zero;
                    Log.Error( string.Format( "HudBark.OnBoardScore() failed to find scoreText, setting location at center" ) );
                }

                // Sums the pop-up's fade-in, hold and fade-out times, then stretches the move to
                // 1.5 times that. For example, 0.2 + 1.0 + 0.3 = 1.5 s gives a 2.25 s move, while
                // Recycle returns the pop-up to the pool after the unstretched 1.5 s.
                float messageDuration = messageText.animationConfiguration.fadeInDuration + messageText.animationConfiguration.holdDuration + messageText.animationConfiguration.fadeOutDuration;
                messageDuration = messageDuration * 1.5f;

                // Update text
                messageText.OnUpdate( text );

                // Start move text to score location animation
                messageText.transform.DOLocalMove( destination, messageDuration );

                // Start recycle coroutine
                StartCoroutine( Recycle( messageText ) );
            }
            else
            {
                // No scoring object to start the pop-up from, so the score is queued and shown in
                // the bark text by DisplayScores.
                scoreDisplayQueue.Enqueue( e );
            }
        }

        /// <summary>
        /// Drains the score queue into the bark text, one entry per second. In short-circuit mode
        /// it takes only the newest entry, empties the queue and does not wait, so the loop ends
        /// after one pass.
        /// </summary>
        private IEnumerator DisplayScores()
        {
            float secondsToWait = 1.0f;

            while( scoreDisplayQueue.Count > 0 )
            {
                BoardScoreEvent scoreEvent = null;
                if( shortCircuitAnimations )
                {
                    // Takes the most recently queued event and discards the older ones.
                    scoreEvent = scoreDisplayQueue.Last();
                    scoreDisplayQueue.Clear();
                }
                else
                {
                    scoreEvent = scoreDisplayQueue.Dequeue();
                }

                // Skips entries where both the score and the player's match count are zero; in
                // normal mode no wait is spent on them.
                if (scoreEvent.Score == 0 && scoreEvent.Player.Matches == 0)
                {
                    continue;
                }

                string text = string.Empty;
                hudBarkText.Color = scoreEvent.Player.Color;
                // Blanks the bark text in the player's colour before the real text is set below.
                hudBarkText.OnUpdate(text);

                if( scoreEvent.label == null )
                {
                    text = string.Format( scoreFormat, scoreEvent.Score );
                }
                else
                {
                    // A label, when present, is placed directly before the formatted score with no
                    // separator, so the label supplies any spacing.
                    text = scoreEvent.label + string.Format( scoreFormat, scoreEvent.Score );
                }

                hudBarkText.Color = scoreEvent.Player.Color;

                hudBarkText.OnUpdate(text);

                // The short-circuit flag is read again here, so a change made during the wait also
                // skips the next delay.
                if( !shortCircuitAnimations )
                {
                    yield return WaitFor.Seconds( secondsToWait );
                }
            }

            // Clearing the handle on completion is what lets Update start a new drain for scores
            // queued later.
            displayScoresHandler = null;
        }

        /// <summary>
        /// Returns a pop-up to the pool after its fade-in, hold and fade-out times. With
        /// short-circuit on, there is no yield, so it is recycled in the same call.
        /// </summary>
        protected virtual IEnumerator Recycle( MessageText mt )
        {
            float duration = mt.animationConfiguration.fadeInDuration + mt.animationConfiguration.holdDuration + mt.animationConfiguration.fadeOutDuration;

            if( !shortCircuitAnimations )
            {
                yield return WaitFor.Seconds( duration );
            }

            // The move runs longer than the fade, so it is stopped before the pop-up is reused.
            mt.transform.DOKill();
            ObjectPool.Recycle( mt.gameObject );
        }

        /// <summary>
        /// Pointer hints use the default colour and, like barks, are dropped during LevelUp and
        /// GameOver.
        /// </summary>
        protected virtual void OnPointerEnter( UI.PointerEnterEvent e )
        {
            hudBarkText.Color = defaultColor;
            UpdateText( string.Format( "{0}", e.Hint ) );
        }

        protected virtual void OnPointerExit( UI.PointerExitEvent e )
        {
            // Clears the text on every pointer exit, whatever the game state.
            hudBarkText.OnUpdate( string.Empty );
        }

        protected virtual void OnGameState( GameStateEvent e )
        {
            // LevelUp, NewLevel and GameOver blank the bark text; Start, Ready and other states
            // leave it unchanged.
            switch( e.State )
            {
                case GameState.Start:
                    break;

                case GameState.Ready:
                    break; 

                case GameState.LevelUp:
                    hudBarkText.OnUpdate( string.Empty);                    
                    break;

                case GameState.NewLevel:
                    hudBarkText.OnUpdate( string.Empty );
                    break;

                case GameState.GameOver:
                    hudBarkText.OnUpdate( string.Empty);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Writes barks and hints only outside GameOver and LevelUp, so the blank set for those
        /// states stays. Score display calls OnUpdate directly and is not held back by this check.
        /// </summary>
        private void UpdateText( string text )
        {
            if (Game.State != GameState.GameOver && Game.State != GameState.LevelUp)
            {
                hudBarkText.OnUpdate(text);
            }
        }
    }
}
