namespace BRIREVAN.Events {
 /// <summary>
 /// Fires when application rule should be set
 /// </summary>
 public class ApplicationSetRuleEvent : Event {
  /// <summary>
  /// Pairs a rule with whether it is switched on or off.
  /// </summary>
  public GameRules Rule {
   get;
   set;
  }

  public bool IsOn {
   get;
   set;
  }
 }
}
