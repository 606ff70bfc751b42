using BRIREVAN.Boards;
using BRIREVAN.Campaigns;
using BRIREVAN.Players;
using BRIREVAN.Tokens;
using UnityEngine;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Carries the points from one match event; GameObject and label are there for the display.
    /// </summary>
    public class BoardScoreEvent : Event
    {
        public BoardScoreEvent() : base() { }

        //
        // Event data
        //
        public IBoard Board { get; set; }
        public ICampaign Campaign { get; set; }
        public int Score { get; set; }
        public IPlayer Player { get; set; }
        public bool ScoreSourceBonus { get; set; }
        public Token TokenSource { get; set; }
        public Token Token { get; set; }

        //
        // UI
        //
        public GameObject GameObject { get; set; }
        /// <summary>
        /// Text shown before the score (e.g. "Bonus: "), or null to show the score alone.
        /// </summary>
        public string label { get; set; }

        public override string ToString()
        {
            return string.Format("{0}, Score {1}, Player {2}", base.ToString(), Score, Player);
        }
    }
}
