using BRIREVAN.Boards;
using BRIREVAN.Campaigns;

namespace BRIREVAN.Events.Jugo
{
    /// <summary>
    /// Raised when a token is sacrificed.
    /// </summary>
    public class TokenSacrificeEvent : Event
    {
        public IBoard Board { get; set; }

        public ICampaign Campaign { get; set; }

        public Coordinate FromCoord { get; set; }

        public Coordinate ToCoord { get; set; }
    }
}
