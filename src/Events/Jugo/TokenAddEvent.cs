using BRIREVAN.Boards;
using BRIREVAN.Campaigns;
using BRIREVAN.Tokens;

namespace BRIREVAN.Events.Jugo
{
    /// <summary>
    /// Raised when two tokens make a new one.
    /// </summary>
    public class TokenAddEvent : Event
    {
        public IBoard Board { get; set; }

        public ICampaign Campaign { get; set; }

        public Coordinate FromCoord { get; set; }

        public Coordinate ToCoord { get; set; }

        public Token TokenFrom { get; set; }

        public Token TokenTo { get; set; }

        /// <summary>
        /// The token made.
        /// </summary>
        public Token TokenNew { get; set; }
    }
}
