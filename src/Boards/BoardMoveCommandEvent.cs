/*
 * Carries one board move, from one coordinate to another, with commentary and animations, as an
 * animated command event. Player, Board and Campaign are marked JsonIgnore, so serialized output
 * leaves them out.
 */
using BRIREVAN.Campaigns;
using BRIREVAN.Commands;
using BRIREVAN.Events;
using BRIREVAN.Players;
using Newtonsoft.Json;
using BRIREVAN.Boards;
using UnityEngine;

namespace BRIREVAN.Boards
{
    public class BoardMoveCommandEvent : AnimatedCommandEvent
    {
        public BoardMoveCommandEvent() : base() { }

        //
        // Event Data
        //
        [JsonIgnore]
        public IPlayer Player { get; set; }
        [JsonIgnore]
        public IBoard Board { get; set; }
        /// <summary>
        /// Turn is not stored: it reads the campaign's current level each time, so it tracks the
        /// level as it advances and gives 0 with no campaign.
        /// </summary>
        public int Turn { get { return Campaign != null ? Campaign.Level.Turn : 0; } }
        public Coordinate From { get; set; }
        public Coordinate To { get; set; }
        public string Commentary { get; set; }
        public BoardAnimations BoardAnimations { get; set; }
        [JsonIgnore]
        public ICampaign Campaign { get; set; }

        public override string ToString()
        {
            return string.Format("{0}, Player {1}, From {2}, To {3}, Commentary {4}", base.ToString(), Player, From, To, Commentary);
        }
    }
}
