using BRIREVAN.Boards;
using BRIREVAN.Campaigns;
using BRIREVAN.Tokens;

namespace BRIREVAN.Events.Jugo
{
    /// <summary>
    /// Raised when a token is grabbed.
    /// </summary>
    public class TokenGrabEvent : Event
    {
        public IBoard Board { get; set; }

        public ICampaign Campaign { get; set; }

        public Token Token { get; set; }
    }
}
