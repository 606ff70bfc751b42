/*
 * Screen for the invert-Y and mouse-scroll settings: it loads both controls from Game on enable
 * and saves the settings after every single change.
 */
using BRIREVAN.UI;
using UnityEngine.UI;

namespace BRIREVAN.Screens
{
	public class ControlsScreen : Screen
	{
		public Toggle checkboxInvertYAxis;
		public Slider sliderMouseScroll;

		protected override void OnEnable()
		{
			base.OnEnable();

			checkboxInvertYAxis.isOn = Game.InvertYAxis;
			sliderMouseScroll.value = Game.ApplicationSettings.MouseScrollSensitivity;
		}

		public void OnInvertYAxis()
		{
			Game.InvertYAxis = checkboxInvertYAxis.isOn;

			Save();
		}

		public void OnSlideMouseScroll(Slider slider)
		{
			Game.ApplicationSettings.MouseScrollSensitivity = slider.value;

			Save();
		}

		public void Save()
		{
			Game.SaveSettings();
		}
	}
}
