/*
 * While a token is held, shakes each north, south, east or west neighbour that the board reports
 * as a valid move. Each neighbour runs its own Shake coroutine, which loops while IsRunning and
 * picks a new random offset every frequency seconds. Release calls Stop, ending every loop, and
 * each token returns to its Location.
 */
namespace BRIREVAN.Boards
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    using BRIREVAN.Animations;
    using BRIREVAN.Events;
    using BRIREVAN.Tokens;

    public class BoardPickupAnimation : AnimationHandler
    {
        /// <summary>
        /// magnitude is the largest offset per axis in local units; frequency is the number of
        /// seconds each offset is held.
        /// </summary>
        public float magnitude = 0.01f;
        public float frequency = 0.05f;

        public override void SubscribeEvents()
        {
            Events.AddListener<BoardPickupEvent>(OnBoardPickup);
            Events.AddListener<BoardReleaseEvent>(OnBoardRelease);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<BoardPickupEvent>(OnBoardPickup);
            Events.RemoveListener<BoardReleaseEvent>(OnBoardRelease);
        }

        public override void Play()
        {
            Log.Error(string.Format("BoardPickupAnimation.Play() cannot be called without a BoardPickupEvent"));
        }
        public virtual void Play(BoardPickupEvent e)
        {
            base.Play();

            var board = e.Board;
            var from = board.CoordinateAt(e.Token);

            var toList = new List<Token>();

            // Only orthogonal neighbours are checked; a null coordinate, for example off the board
            // edge, is skipped.
            var directions = new List<Compass>() { Compass.North, Compass.South, Compass.East, Compass.West };
            foreach (var compass in directions)
            {
                var to = board.CoordinateAt(from, compass);

                if (to != null)
                {
                    // Neighbours for which ValidMove returns BoardMove.None do not shake.
                    if (board.ValidMove(from, to) != BoardMove.None)
                    {
                        toList.Add(board.Tokens[to.Key]);
                    }
                }
            }

            foreach (var token in toList)
            {
                // Snapping to Location first means Shake records the rest position as its start,
                // not an offset left over from an earlier shake.
                token.transform.localPosition = token.Location;
                StartCoroutine(Shake(token, magnitude));
            }
        }

        protected virtual void OnBoardPickup(BoardPickupEvent e)
        {
            Play(e);
        }

        protected virtual void OnBoardRelease(BoardReleaseEvent e)
        {
            // Clearing IsRunning makes every Shake loop exit and restore its token.
            Stop(false);
        }
        
        // Slight random shake animation.
        protected virtual IEnumerator Shake(Token token, float amount)
        {
            Transform transform = token.transform;

            Vector3 wiggle = new Vector3(amount, amount, amount);
            Vector3 start = transform.localPosition;
            Vector3 shake = Vector3.zero;

            while (IsRunning)
            {
                // With amount 0.01 each axis gets an independent offset in [-0.01, 0.01] around
                // start.
                shake.Set(Random.Range(-wiggle.x, wiggle.x), Random.Range(-wiggle.y, wiggle.y), Random.Range(-wiggle.z, wiggle.z));
                transform.localPosition = start + shake;

                float timer = frequency;

                while (timer >= 0)
                {
                    timer -= Time.deltaTime;

                    // Checked every frame so a release stops the shake within one frame instead of
                    // after the full frequency wait.
                    if (!IsRunning) { break; }

                    yield return null;
                }
            }

            // Restores the board Location rather than start, so the token ends exactly on its grid
            // position.
            transform.localPosition = token.Location;
        }
    }
}
