/*
 * Event type with no data of its own beyond the base Event.
 */
namespace BRIREVAN.Events.Ads {
    public class UnityAdShowRequestEvent : Event {
    }
}
