namespace BRIREVAN.Events {
 /// <summary>
 /// Fires when the application status should be displayed
 /// </summary>
 public class ApplicationStatusEvent : Event {
 }
}
