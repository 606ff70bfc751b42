using System.Collections.Generic;
using BRIREVAN.Commands;

namespace BRIREVAN.Tips
{
    /// <summary>
    /// Shows a tip, or the tip at Index of Tips, in the prompt; listeners act on handled events
    /// only. Ping and Shake animate it.
    /// </summary>
    public class TipDisplayCommandEvent : AnimatedCommandEvent
    {
        /// <summary>
        /// Shown first when set.
        /// </summary>
        public Tip Tip { get; set; }

        public List<Tip> Tips { get; set; }

        public int Index { get; set; }
    }
}
