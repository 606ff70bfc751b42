/*
 * Subclasses BoardScoreEvent with no added members; only its type sets it apart.
 */
using BRIREVAN.Events;
using BRIREVAN.Players;
using UnityEngine;

namespace BRIREVAN.Events
{
    public class BoardTargetScoreEvent : BoardScoreEvent
    {
        public BoardTargetScoreEvent() : base() { }
    }
}
