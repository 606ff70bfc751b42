using System.Collections.Generic;
using BRIREVAN.Boards;
using BRIREVAN.Campaigns;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised for the matches found on the board, before they are scored.
    /// </summary>
    public class BoardMatchEvent : Event
    {
        public IBoard Board { get; set; }

        public ICampaign Campaign { get; set; }

        /// <summary>
        /// Each match as the list of its coordinates.
        /// </summary>
        public List<List<string>> Matches { get; set; }
    }
}
