using BRIREVAN.Tokens;
using UnityEngine;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when a token is touched.
    /// </summary>
    public class TokenTouchDownEvent : Event
    {
        public Token Token { get; set; }

        public Vector3 PointerLocation { get; set; }

        public bool Drag { get; set; }
    }
}
