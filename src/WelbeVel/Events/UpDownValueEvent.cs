/*
 * A value-update event carrying a float new value, the up/down counterpart of SelectionValueEvent.
 */
using UnityEngine;
using WelbeVel.UI;

namespace WelbeVel.Events
{
	public class UpDownValueEvent : UIUpdateValueEvent {

        private float newValue;

        public UpDownValueEvent()
		{

		}

		public float NewValue
		{
			get
			{
				return newValue;
			}

			set
			{
				newValue = value;
			}
		}
	}
}
