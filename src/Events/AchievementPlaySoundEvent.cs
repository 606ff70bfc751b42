namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised to play the sound of an achievement badge.
    /// </summary>
    public class AchievementPlaySoundEvent : Event
    {
    }
}
