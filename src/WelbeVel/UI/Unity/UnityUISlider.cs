/*
 * Copies the attached Slider's minimum and maximum into the base range once, in Awake; changes
 * made later are not picked up.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace WelbeVel.UI.Unity
{
	public class UnityUISlider : BaseUpDown 
	{
		private Slider slider;

		public Slider Slider
		{
			get
			{
				return slider;
			}
			set
			{
				slider = value;
			}
		}

		protected virtual void Awake()
		{
			slider = GetComponent<Slider>();

			SetMin(slider.minValue);
			SetMax(slider.maxValue);
		}
	}
}
