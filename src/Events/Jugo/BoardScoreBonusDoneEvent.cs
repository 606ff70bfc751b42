namespace BRIREVAN.Events.Jugo
{
    /// <summary>
    /// Raised when the level bonus has been scored.
    /// </summary>
    public class BoardScoreBonusDoneEvent : Event
    {
    }
}
