/*
 * Screen that edits music, ambient and effects volume through sliders, mapping slider position to
 * stored volume with a power curve. Enabling loads the current volumes into the sliders. Each
 * slider handler writes the scaled volume straight to AudioManager and sets a dirty bit. Disabling
 * the screen saves once if any bit is set, except while the application is quitting.
 */
using System;
using BRIREVAN.UI;
using UnityEngine.UI;

namespace BRIREVAN.Screens
{
	public class AudioScreen : Screen
	{
		/// <summary>
		/// Scaled music volume below this counts as off, which is a slider position of about
		/// 0.0053.
		/// </summary>
		private const float volumeOn = 0.00001f;

		[Flags]
		private enum AudioFlags
		{
			VolumeMusic   = 0x1,
			VolumeAmbient = 0x2,
			VolumeSFX     = 0x4,
		}

		public Slider sliderMusicVolume;
		public Slider sliderAmbientVolume;
		public Slider sliderSFXVolume;

		private AudioFlags dirtyFlags;
		private bool quitting;
		/// <summary>
		/// A slider position of 0.5 becomes 0.5^2.2 ≈ 0.218 volume, and UnScaleSlider maps 0.218
		/// back to 0.5.
		/// </summary>
		private float scalingExp = 2.2f;

		protected override void OnEnable()
		{
			base.OnEnable();

			sliderMusicVolume.value = UnScaleSlider(AudioManager.MusicVolume);
			sliderAmbientVolume.value = UnScaleSlider(AudioManager.AmbientVolume);
			sliderSFXVolume.value = UnScaleSlider(AudioManager.SfxVolume);
			// Cleared after the slider assignments, so change callbacks those assignments may fire
			// are not counted as user edits.
			dirtyFlags = 0;
		}

		private void OnApplicationQuit()
		{
			quitting = true;
		}

		protected override void OnDisable()
		{
			// Unity calls OnApplicationQuit before OnDisable at shutdown, so this flag skips the
			// save while the app closes.
			if (!quitting)
			{
				SaveAudio();
			}

			base.OnDisable();
		}

		private float ScaleSlider(float value)
		{
			return (float)Math.Pow(value, scalingExp);
		}

		private float UnScaleSlider(float value)
		{
			return (float)Math.Pow(value, 1f / scalingExp);
		}

		public void OnScrollMusicVolume(Slider slider)
		{
			float value = ScaleSlider(slider.value);

			// Crossing the threshold starts or stops the music source, so a slider at zero stops
			// playback instead of playing silently.
			if (value >= volumeOn && !AudioManager.musicAudioSource.isPlaying)
			{
				AudioManager.Play(0f);
			}
			else if (value < volumeOn && AudioManager.musicAudioSource.isPlaying)
			{
				AudioManager.Stop();
			}

			AudioManager.MusicVolume = value;
			dirtyFlags |= AudioFlags.VolumeMusic;
		}

		public void OnScrollAmbientVolume(Slider slider)
		{
			AudioManager.AmbientVolume = ScaleSlider(slider.value);
			dirtyFlags |= AudioFlags.VolumeAmbient;
		}

		public void OnScrollSFXVolume(Slider slider)
		{
			AudioManager.SfxVolume = ScaleSlider(slider.value);
			dirtyFlags |= AudioFlags.VolumeSFX;
		}

		public void SaveAudio()
		{
			// The flags only decide whether a save happens; one Save call stores all three
			// volumes.
			if (dirtyFlags == 0)
			{
				return;
			}

			AudioManager.Save();

			dirtyFlags = 0;
		}
	}
}
