/*
 * Command event with no data of its own; ToString returns the base text unchanged.
 */
using BRIREVAN.Commands;
using BRIREVAN.Events;
using BRIREVAN.Boards;

namespace BRIREVAN.Events
{
    using UnityEngine;

    public class BoardGuideCommandEvent : CommandEvent
    {
        public BoardGuideCommandEvent() : base() { }

        public override string ToString()
        {
            return string.Format("{0}", base.ToString());
        }
    }
}
