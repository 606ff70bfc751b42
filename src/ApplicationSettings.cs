/*
 * Holds the user options as a serializable object. The constructor gives each of its ten
 * properties a starting value, and the properties themselves are plain get/set storage with no
 * range checks.
 */
namespace BRIREVAN {
 using System;
 using System.ComponentModel;
 using UnityEngine;

 [Serializable]
 public class ApplicationSettings {
  /// <summary>
  /// DefaultValue attributes only describe defaults to tools that read them and set nothing. These
  /// assignments are what a new instance actually gets, so a default changed here should be changed
  /// in its attribute as well.
  /// </summary>
  public ApplicationSettings() {
   AnalyticsDisabled = false;
   AnalyticsLANOnly = false;
   ShowBackgroundAnimations = true;
   AutoAuthenticate = true;
   RunInBackground = false;
   InvertYAxis = false;
   ShowScore = true;
   ShowTips = true;
   MouseXYSensitivity = 1.0f;
   MouseScrollSensitivity = 25f;
  }

  public bool AnalyticsDisabled {
   get;
   set;
  }

  public bool AnalyticsLANOnly {
   get;
   set;
  }

  [DefaultValue(true)]
  public bool ShowBackgroundAnimations {
   get;
   set;
  }
  
  [DefaultValue(true)]
  public bool AutoAuthenticate {
   get;
   set;
  }

  public bool RunInBackground {
   get;
   set;
  }

  public bool InvertYAxis {
   get;
   set;
  }

  [DefaultValue(true)]
  public bool ShowScore {
   get;
   set;
  }

  [DefaultValue(true)]
  public bool ShowTips {
   get;
   set;
  }

  [DefaultValue(1.0f)]
  public float MouseXYSensitivity {
   get;
   set;
  }

  [DefaultValue(25f)]
  public float MouseScrollSensitivity {
   get;
   set;
  }

  public override string ToString() {
   return string.Format("{0}, AnalyticsDisabled {1}, AnalyticsLANOnly {2}, ShowBackgroundAnimations {3}, AutoAuthenticate {4}, RunInBackground {5}, InvertYAxis {6}, ShowScore {7}, ShowTips {8}, MouseScrollSensitivity {9}", base.ToString(), AnalyticsDisabled, AnalyticsLANOnly, ShowBackgroundAnimations, AutoAuthenticate, RunInBackground, InvertYAxis, ShowScore, ShowTips, MouseScrollSensitivity);
  }
 }
}
