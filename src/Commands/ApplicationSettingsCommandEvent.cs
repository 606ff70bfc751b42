namespace BRIREVAN.Commands {
 using BRIREVAN;

 /// <summary>
 /// Command to set application settings
 /// </summary>
 public class ApplicationSettingsCommandEvent : CommandEvent {
  /// <summary>
  /// The full settings object to apply, replacing the values one by one is not implied.
  /// </summary>
  public ApplicationSettings ApplicationSettings {
   get;
   set;
  }
 }
}
