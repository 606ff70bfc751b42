/*
 * Command event carrying the board and the animations for a hint request; ToString reports only
 * the base event text, leaving out Board and Animations.
 */
using BRIREVAN.Commands;
using BRIREVAN.Events;
using BRIREVAN.Boards;

namespace BRIREVAN.Events
{
    using UnityEngine;

    public class BoardHintRequestEvent : CommandEvent
    {
        public BoardHintRequestEvent() : base() { }

        //
        // Event Data
        //
        public IBoard Board { get; set; }
        public BoardAnimations Animations { get; set; }

        public override string ToString()
        {
            return string.Format("{0}", base.ToString());
        }
    }
}
