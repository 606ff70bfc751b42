namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when the music volume changes.
    /// </summary>
    public class MusicVolumeEvent : Event
    {
    }
}
