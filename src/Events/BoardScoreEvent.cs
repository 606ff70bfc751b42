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
        /// The lowercase name is also the serialized and bound property name, so renaming it
        /// changes that contract.
        /// </summary>
        public string label { get; set; }

        public override string ToString()
        {
            return string.Format("{0}, Score {1}, Player {2}", base.ToString(), Score, Player);
        }
    }
}
