namespace BRIREVAN.Events {
 /// <summary>
 /// Fires when the settings for application ShowScore has changed
 /// </summary>
 public class ApplicationSettingShowScoreEvent : Event {
  public override string ToString() {
   return string.Format("{0}, Value {1}", base.ToString(), Value);
  }

  /// <summary>
  /// The new ShowScore setting that listeners should apply.
  /// </summary>
  public bool Value {
   get;
   set;
  }
 }
}
