/*
 * Keeps player and level scores in step with board events. Each BoardMatchEvent adds a computed
 * score to the player and the match count to the player and the level. BoardGameOverEvent zeroes
 * the player score, player matches and level matches. Both handlers then raise BoardScoreEvent
 * carrying that event's score, which is 0 on game over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Products;
using BRIREVAN.Campaigns;
using BRIREVAN.Players;
using LitJson;

namespace BRIREVAN.Boards.Zen
{
    public class BoardScore : BRIREVAN.Events.EventHandler
    {
        #region Event handling methods

        public override void SubscribeEvents()
        {
            Events.AddListener<BoardMatchEvent>(OnBoardMatch);
            Events.AddListener<BoardGameOverEvent>(OnBoardGameOver);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<BoardMatchEvent>(OnBoardMatch);
            Events.RemoveListener<BoardGameOverEvent>(OnBoardGameOver);
        }

        protected virtual void OnBoardGameOver(BoardGameOverEvent e)
        {

            ICampaign campaign = e.Campaign;
            IPlayer player = campaign.Player;

            player.Score = 0;
            player.Matches = 0;
            campaign.Level.Matches = 0;

            Events.Raise(new BoardScoreEvent()
            {
                Board = e.Board,
                Campaign = e.Campaign,
                Player = player,
                Score = 0
            });

        }

        protected virtual void OnBoardMatch(BoardMatchEvent e)
        {

            ICampaign campaign = e.Campaign;
            IPlayer player = campaign.Player;

            int score = CalculateScore(e);

            player.Score += score;
            player.Matches += e.Matches.Count;
            campaign.Level.Matches += e.Matches.Count;

            Events.Raise(new BoardScoreEvent()
            {
                Board = e.Board,
                Campaign = e.Campaign,
                Player = player,
                Score = score
            });

        }

        /// <summary>
        /// Two row matches and one column match give 3 * 3 * 100 = 900. Mixing the axes adds 2 * 1
        /// * 400 = 800. Row pairs add (2 / 2) * 200 = 200 and column pairs (1 / 2) * 200 = 0, for
        /// 1900 in all. The division is integer before FloorToInt, so odd counts round down. Any
        /// match not on the File axis counts as a row.
        /// </summary>
        public virtual int CalculateScore(BoardMatchEvent e)
        {

            int totalRowMatches = 0;
            int totalColumnMatches = 0;
            int bonusPoints = 0;

            // how many matches
            int count = e.Matches.Count;

            // inherent bias for bigger matches
            int total = count * count * 100;

            foreach (List<string> item in e.Matches)
            {
                if (e.Board.MatchAxis(item) == BoardAxis.File)
                {
                    totalColumnMatches++;
                } else {
                    totalRowMatches++;
                }
            }

            // track extra matches
            bonusPoints = totalRowMatches * totalColumnMatches * 400;
            total += bonusPoints;

            /*
             * feels like a simpler formula should work, but playtesting consistently
             * told me this performed better at motivating a player
             */

            // row match bonus
            bonusPoints = Mathf.FloorToInt(totalRowMatches / 2) * 200;

            // column bonus match
            bonusPoints += Mathf.FloorToInt(totalColumnMatches / 2) * 200;

            total += bonusPoints;

            return total;
        }

        #endregion
    }
}
