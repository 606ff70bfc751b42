/*
 * Scores each BoardMatchEvent, credits the campaign's player and level, then raises a
 * BoardScoreEvent with the amount for the UI. The score is the number of matched regions squared
 * times 100. Bonuses follow from counting regions along files against those on any other axis.
 */
using System.Collections.Generic;
using BRIREVAN.Boards;
using BRIREVAN.Campaigns;
using BRIREVAN.Events;
using BRIREVAN.Players;
using UnityEngine;

namespace BRIREVAN.Boards.Core
{
    public class BoardScore : EventHandler
    {
        public BoardScore(): base()
        {
        }

        public override void SubscribeEvents()
        {
            // Game events
            Events.AddListener<BoardMatchEvent>(OnBoardMatch);
        }

        public override void UnsubscribeEvents()
        {
            // Game events
            Events.RemoveListener<BoardMatchEvent>(OnBoardMatch);
        }

        protected virtual void OnBoardMatch(BoardMatchEvent e)
        {
            // Calculate score
            ICampaign campaign = e.Campaign;
            IPlayer player = campaign.Player;
            int score = CalculateScore(e);
            player.Score += score;
            player.Matches += e.Matches.Count;
            // Both totals add the count of matched regions per event, not the count of tiles.
            campaign.Level.Matches += e.Matches.Count;

            // UI
            Events.Raise(new BoardScoreEvent
            {
                Board = e.Board,
                Campaign = campaign,
                Player = player,
                Score = score
            });
        }

        public virtual int CalculateScore(BoardMatchEvent e)
        {
            int horizontal = 0;
            int vertical = 0;
            int bonus = 0;

            // Reward players for matching numbers of tiles at once
            int match = e.Matches.Count;

            // Square scale, 3x3=900, 4x4=1600, 5x5=2500, 6x6=3600, 7x7=4900, 8x8=6400
            int score = match * match * 100;

            // Bonus score
            foreach (List<string> positions in e.Matches)
            {
                // MatchAxis results other than File all fall into the horizontal count.
                if (e.Board.MatchAxis(positions) == global::BRIREVAN.Boards.BoardAxis.File)
                {
                    vertical++;
                }
                else
                {
                    horizontal++;
                }
            }

            // Product scale, 1x1=400, 1x2=800, 1x3=1200, 2x2=1600, 2x3=2400, 3x3=3600
            bonus = horizontal * vertical * 400;
            // Three rank regions and none along files give 900 points with no product bonus, since
            // one factor is zero.
            score += bonus;

            // 200 per pair of rows and per pair of columns
            bonus = Mathf.FloorToInt(horizontal / 2) * 200;
            // horizontal / 2 is integer division, so 3 rank regions add one pair bonus of 200,
            // making 1100 in the example above.
            bonus += Mathf.FloorToInt(vertical / 2) * 200;
            score += bonus;

            return score;
        }
    }
}
