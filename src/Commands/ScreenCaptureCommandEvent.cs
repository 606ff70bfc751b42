using System;

namespace BRIREVAN.Commands {
 /// <summary>
 /// Command to capture the screen output
 /// </summary>
 public class ScreenCaptureCommandEvent : CommandEvent {
  /// <summary>
  /// Path and Filename are kept apart, so a listener joins them itself.
  /// </summary>
  public override string ToString() {
   return String.Format("{0}, Path {1}, Filename {2}", base.ToString(), Path, Filename);
  }

  public string Path {
   get;
   set;
  }

  public string Filename {
   get;
   set;
  }
 }
}
