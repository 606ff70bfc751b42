namespace BRIREVAN.Commands {
 using System;

 /// <summary>
 /// Command to launch a playback for a content id
 /// </summary>
 public class GamePlayCommandEvent : CommandEvent {
  /// <summary>
  /// ContentId is printed as is, so an empty id shows as a blank.
  /// </summary>
  public override string ToString() {
   return String.Format("{0}, ContentId {1}", base.ToString(), ContentId);
  }

  /// <summary>
  /// Empty or null means play the current level without jumping.
  /// </summary>
  public String ContentId {
   get;
   set;
  }
 }
}
