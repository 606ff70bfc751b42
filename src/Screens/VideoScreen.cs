/*
 * Video options screen that keeps edits pending until they are applied. OnEnable fills the quality
 * and resolution dropdowns and syncs the toggles to the live settings, with the initialized flag
 * cleared so callbacks fired while filling are ignored. The change handlers only enable the Apply
 * button. Save, reached through Apply or the Action3 input, applies resolution, fullscreen,
 * quality and vsync at once and stores them as serialized video settings.
 */
using System.Collections.Generic;
using System.Linq;
using BRIREVAN.Events;
using BRIREVAN.Localization;
using BRIREVAN.UI;
using BRIREVAN.Video;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRIREVAN.Screens
{
	public class VideoScreen : BRIREVAN.UI.Screen
	{
		public TMP_Dropdown dropdownQuality;
		public Toggle checkboxFullscreen;
		public Toggle checkboxVSync;
		public TMP_Dropdown dropdownResolution;
		public SelectableController buttonApply;

		/// <summary>
		/// Sorted list whose indices match the resolution dropdown options one to one.
		/// </summary>
		private List<VideoResolution> videoResolutions;
		private VideoResolution selectedResolution;
		private bool initialized;

		public bool Vsync
		{
			get { return GetVsync(); }
			set { SetVsync(value); }
		}

		public VideoResolution SelectedResolution
		{
			get { return GetSelectedResolution(); }
			set { SetSelectedResolution(value); }
		}

		public override void SubscribeEvents()
		{
			base.SubscribeEvents();

			Events.AddListener<InputActionEvent>(OnInputAction);
		}

		public override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();

			Events.RemoveListener<InputActionEvent>(OnInputAction);
		}

		private void OnInputAction(InputActionEvent e)
		{
			switch (e.InputAction)
			{
				case InputAction.Action3:
					Save();
					break;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			// Cleared until the dropdowns are filled again, as on the first opening.
			initialized = false;

			dropdownQuality.options.Clear();
			// Each quality name is looked up as "VideoPreset" plus the name, and the raw name is
			// used when no text exists. The name "Ultra" with no translation and the label
			// "preset" gives "[preset] ULTRA".
			var localizedPreset = LocalizedTextIO.Text("VideoPreset", "preset", true).Text;
			foreach (var name in QualitySettings.names)
			{
				var key = string.Format("VideoPreset{0}", name);
				var localizedText = LocalizedTextIO.Text(key, null, true);
				var preset = (localizedText != null ? localizedText.Text : name).ToUpper();
				var title = string.Format("[{0}] {1}", localizedPreset, preset);
				dropdownQuality.options.Add(new TMP_Dropdown.OptionData(title));
			}

			VideoResolution currentResolution = null;
			// Options were added in QualitySettings.names order, so the quality level number is
			// also the dropdown index.
			dropdownQuality.value = QualitySettings.GetQualityLevel();
			dropdownQuality.RefreshShownValue();
			checkboxFullscreen.isOn = UnityEngine.Screen.fullScreen;
			checkboxVSync.isOn = QualitySettings.vSyncCount == 0 ? false : true;
			buttonApply.Interactable = false;

			videoResolutions = new List<VideoResolution>();
			foreach (var sdkResolution in UnityEngine.Screen.resolutions)
			{
				var videoResolution = new VideoResolution(sdkResolution.width, sdkResolution.height, sdkResolution.refreshRate, false);
				videoResolutions.Add(videoResolution);
				// The current entry must match the window size and the current refresh rate. A
				// size listed only at other rates does not count.
				if (videoResolution.Width == UnityEngine.Screen.width && videoResolution.Height == UnityEngine.Screen.height)
				{
					if (videoResolution.RefreshRate == UnityEngine.Screen.currentResolution.refreshRate)
					{
						currentResolution = videoResolution;
					}
				}
			}

			// When the window size is not among the reported modes, it is added so the dropdown
			// can still show the current state.
			if (currentResolution == null)
			{
				currentResolution = new VideoResolution(UnityEngine.Screen.width, UnityEngine.Screen.height, UnityEngine.Screen.currentResolution.refreshRate, false);
				videoResolutions.Insert(0, currentResolution);
			}

			// OrderBy is stable, so entries with equal size keep their reported refresh-rate
			// order.
			videoResolutions = videoResolutions.OrderBy(v => v.Width).ThenBy(v => v.Height).ToList();

			dropdownResolution.options.Clear();
			foreach (var videoResolution in videoResolutions)
			{
				dropdownResolution.options.Add(new TMP_Dropdown.OptionData(videoResolution.ToString()));
			}

			// The setter moves the dropdown to the index of this entry. It is found because
			// currentResolution is an element of the list.
			SelectedResolution = currentResolution;

			initialized = true;
		}

		public void OnResolution(TMP_Dropdown sender)
		{
			if (!initialized) return;

			// The bounds check guards against a dropdown index beyond the list. Any valid pick
			// enables Apply, even the current one.
			if (sender.value < videoResolutions.Count)
			{
				selectedResolution = videoResolutions[sender.value];
				buttonApply.Interactable = true;
			}
		}

		public void OnQuality(TMP_Dropdown sender)
		{
			if (!initialized) return;

			// Apply is enabled only when the choice differs from the live setting. Nothing
			// disables it again except Save.
			if (sender.value != QualitySettings.GetQualityLevel())
			{
				buttonApply.Interactable = true;
			}
		}

		public void OnFullscreen(bool value)
		{
			if (!initialized) return;

			if (value != UnityEngine.Screen.fullScreen)
			{
				buttonApply.Interactable = true;
			}
		}

		public void OnVsync(bool value)
		{
			if (!initialized) return;

			if (value != Vsync)
			{
				buttonApply.Interactable = true;
			}
		}

		public void Save()
		{
			// first determine what's changed based upon current UI or current selections
			var fullscreen = checkboxFullscreen.isOn;
			// The refresh rate is stored as 0, and the rate itself is not passed to SetResolution.
			var videoSetting = new VideoResolution(SelectedResolution.Width, SelectedResolution.Height, 0, fullscreen);

			// apply video resolution immediately
			UnityEngine.Screen.SetResolution(SelectedResolution.Width, SelectedResolution.Height, videoSetting.Fullscreen);

			// apply quality level immediately
			QualitySettings.SetQualityLevel(dropdownQuality.value, true);

			// apply v-snyc
			Vsync = checkboxVSync.isOn;

			// The actual count is read back after the change, so the saved value is what Unity
			// holds.
			videoSetting.VSyncCount = QualitySettings.vSyncCount;

			buttonApply.Interactable = false;
			var value = videoSetting.Serialize(pretty: true);
			Settings.SetString(SettingsKey.Video, value);
			Settings.Save();
		}

		private VideoResolution GetSelectedResolution()
		{
			return selectedResolution;
		}

		private void SetSelectedResolution(VideoResolution value)
		{
			// A null value is ignored. A value not in the list is still selected but leaves the
			// dropdown where it is.
			if (value != null)
			{
				var index = videoResolutions.IndexOf(value);
				selectedResolution = value;
				if (index > -1)
				{
					dropdownResolution.value = index;
				}
			}
		}

		private bool GetVsync()
		{
			// Any nonzero count reads as on; a vSyncCount of 2 returns true.
			return QualitySettings.vSyncCount == 0 ? false : true;
		}

		private void SetVsync(bool value)
		{
			if (value)
			{
				// A count of 1 syncs to every vertical blank, which is the only sync level this
				// screen sets.
				QualitySettings.vSyncCount = 1;
			}
			else
			{
				QualitySettings.vSyncCount = 0;
			}
		}
	}
}
