using BRIREVAN.Tokens;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when a token changes owner.
    /// </summary>
    public class TokenSetOwnerEvent : Event
    {
        public Token Token { get; set; }
    }
}
