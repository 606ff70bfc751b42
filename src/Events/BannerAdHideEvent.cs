namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when a banner ad is hidden.
    /// </summary>
    public class BannerAdHideEvent : Event
    {
    }
}
