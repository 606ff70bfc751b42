/*
 * Drives the Zen HUD's rows of pebble and superstone images. Pebble count follows the level's
 * magic-square count, and superstone count follows the level number. Only image enabled flags
 * record what is shown, so the active counts assume enabled images sit at the front of each list.
 * ShowPebbles and ShowSuperstones add only the images that are missing, each with a move-and-pop
 * animation, and clear or trim the row when fewer are needed. They run after game controller
 * setup, on magic-square events for pebbles, and at each new level, when pebbles are cleared.
 */
namespace BRIREVAN.Huds.Zen
{
    using AutoMotion;
    using BRIREVAN.Commands;
    using BRIREVAN.Events;
    using BRIREVAN.Sprites;
    using BRIREVAN.Tokens.Zen;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class Hud : EventHandler
    {
        [System.Serializable]
        public class Animations
        {
            public float moveDuration = 1.0f;
            public EaseType moveEaseType;
        }

        /// <summary>
        /// Timing shared by the slide and by each half of the pop scale animation.
        /// </summary>
        public Animations animations;

        public List<Image> pebbles;
        public List<Image> superstones;

        /// <summary>
        /// Token asset path built from the product code.
        /// </summary>
        public string TokenAsset
        {
            get { return Products.Product.ProductCode.ToString() + "/Token"; }
        }

        /// <summary>
        /// Counts enabled pebble images anywhere in the list.
        /// </summary>
        public int ActivePebbleCount
        {
            get
            {
                int count = 0;
                foreach (Image image in pebbles)
                {
                    if (image.enabled)
                    {
                        count += 1;
                    }
                }
                return count;
            }
        }

        public int ActiveSuperstoneCount
        {
            get
            {
                int count = 0;
                foreach (Image image in superstones)
                {
                    if (image.enabled)
                    {
                        count += 1;
                    }
                }
                return count;
            }
        }

        //
        // Events
        //

        public override void SubscribeEvents()
        {
            Events.AddListener<GameStateEvent>( OnGameState );
            Events.AddListener<GameControllerInitializedEvent>(OnGameControllerInitialized);
            Events.AddListener<MoveResolvedEvent>( OnMoveResolved );
            Events.AddListener<BoardMagicSquareEvent>(OnBoardMagicSquare);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<GameStateEvent>( OnGameState );
            Events.RemoveListener<GameControllerInitializedEvent>(OnGameControllerInitialized);
            Events.RemoveListener<MoveResolvedEvent>( OnMoveResolved );
            Events.RemoveListener<BoardMagicSquareEvent>(OnBoardMagicSquare);
        }

        protected virtual void OnBoardMagicSquare( BoardMagicSquareEvent e )
        {
            ShowPebbles();
        }

        /// <summary>
        /// Move resolution changes nothing in this HUD.
        /// </summary>
        protected virtual void OnMoveResolved( MoveResolvedEvent e )
        {
        }

        private void OnGameControllerInitialized(GameControllerInitializedEvent e)
        {
            ShowPebbles();
            ShowSuperstones();
        }

        protected virtual void OnGameState( GameStateEvent e )
        {
            switch( e.State )
            {
                case GameState.New:
                    break;

                case GameState.Ready:
                    break;

                case GameState.LevelUp:
                    // Do nothing to let the player see the board as it is..
                    break;

                case GameState.NewLevel:
                    // A new level starts with no pebbles, and superstones are recomputed for the
                    // new level number.
                    ClearPebbles();
                    ShowSuperstones();
                    break;

                case GameState.GameOver:
                    break;

                default:
                    break;
            }
        }

        //
        // Methods
        //

        public void ClearSuperstones()
        {
            foreach( Image image in superstones )
            {
                image.enabled = false;
            }
        }

        public void ClearPebbles()
        {
            foreach( Image image in pebbles )
            {
                image.enabled = false;
            }
        }

        /// <summary>
        /// Sets the number of visible superstones from the level number: one per 8 levels after the
        /// first, wrapping after 4. Levels 0 and 1 show none.
        /// </summary>
        public void ShowSuperstones()
        {
            int levelNumber = Game.Campaign.Level.Number;
            if( levelNumber <= 1 )
            {
                ClearSuperstones();
                return;
            }

            // The count repeats in a cycle of four and is never zero. Level 2 gives ceil(1/8) = 1,
            // level 10 gives ceil(9/8) = 2, level 33 gives ceil(32/8) = 4, which wraps to 0 and
            // becomes 4, and level 34 gives 5 % 4 = 1.
            int max = (int)Mathf.Ceil((levelNumber - 1) / (float)8);
            max %= 4;
            if( max == 0 )
            {
                max = 4;
            }

            int activeSuperstonesCount = ActiveSuperstoneCount;
            // Disables images from the end down to index max-1. With 3 active and max 2, entries 2
            // and 1 go off, leaving 1, and the loop below re-adds entry 1. The last superstone is
            // therefore always redrawn with the current level's sprite, even when the count is
            // already right.
            if ( activeSuperstonesCount >= max )
            {
                for (int i = activeSuperstonesCount; i >= max; i--)
                {
                    if (i > 0)
                    {
                        superstones[i-1].enabled = false;
                    }
                }
            }

            activeSuperstonesCount = ActiveSuperstoneCount;
            // Fills from the first disabled slot up to max, so existing images keep their sprites
            // and no animation.
            for ( int index = activeSuperstonesCount; index < max; index++ )
            {
                int spriteId;
                if (index < max - 1)
                {
                    // Earlier superstones use multiples of 8 and the last uses the previous
                    // level's number. At level 10 (max 2), entry 0 uses SpriteId(8, 1) and entry 1
                    // uses SpriteId(9, 1).
                    spriteId = TokenSprites.SpriteId((index + 1) * 8, 1);
                }
                else
                {
                    // Last one, use the last number:
                    spriteId = TokenSprites.SpriteId(levelNumber - 1, 1);
                }

                Vector3 start = new Vector3(0.0f, -10.0f, 0.0f);

                string name = string.Format("Stones-{0}", spriteId.ToString());
                Sprite pebbleSprite = SpriteManager.Instance.Sprite( name );
                Image image = superstones[index];
                image.sprite = pebbleSprite;
                image.enabled = true;

                // The destination is the image's local position read before AnimateImage moves it,
                // so the image returns to its resting place.
                StartCoroutine( AnimateImage( image, start, image.transform.localPosition ) );
            }
        }

        /// <summary>
        /// Shows one pebble per magic square, capped at the number of pebble images. Pebbles
        /// already showing are kept when the row grows; a drop in count or a count of zero clears
        /// the row and redraws it. For example, 2 showing and 4 magic squares animates only pebbles
        /// 2 and 3.
        /// </summary>
        public void ShowPebbles()
        {
            int max = pebbles.Count;
            int numberToShow = Game.Campaign.Level.MagicSquares;
            int alreadyShowing = ActivePebbleCount;
            if (numberToShow > max)
            {
                numberToShow = max;
            }
            
            if (numberToShow == 0 || alreadyShowing > numberToShow)
            {
                ClearPebbles();
                alreadyShowing = 0;
            }

            for( int index = alreadyShowing; index < numberToShow; index++ )
            {
                // Every pebble uses the same sprite, chosen by the current level number.
                int spriteId = TokenSprites.SpriteId(Game.Campaign.Level.Number, 1);
                string name = string.Format("Stones-{0}", spriteId.ToString());
                Sprite pebbleSprite = SpriteManager.Instance.Sprite( name );

                Vector3 start = new Vector3( -10.0f, 0.0f, 0.0f );

                Image image = pebbles[index];
                image.sprite = pebbleSprite;
                image.enabled = true;

                StartCoroutine( AnimateImage( image, start, image.transform.localPosition ) );
            }
        }

        /// <summary>
        /// Places the image at start and starts the move to destination. Alongside the move it
        /// scales the image up to 1.3 and then back to its scale at call time, each step taking
        /// moveDuration, so the pop lasts twice as long as the move.
        /// </summary>
        private IEnumerator AnimateImage( Image image, Vector3 start, Vector3 destination )
        {
            // The start is set as a world position, while the destination passed in is a local
            // position.
            image.transform.position = start;
            StartCoroutine( Auto.MoveTo( image.transform, destination, animations.moveDuration, animations.moveEaseType ) );

            // Pop pebble
            Vector3 normalScale = image.transform.localScale;
            Vector3 largeScale = new Vector3( 1.3f, 1.3f, 1.3f );
            yield return StartCoroutine( Auto.ScaleTo( image.transform, largeScale, animations.moveDuration, animations.moveEaseType ) );
            yield return StartCoroutine( Auto.ScaleTo( image.transform, normalScale, animations.moveDuration, animations.moveEaseType ) );
        }
    }
}
