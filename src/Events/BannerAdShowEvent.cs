namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when a banner ad is shown.
    /// </summary>
    public class BannerAdShowEvent : Event
    {
    }
}
