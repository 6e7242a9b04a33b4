/*
 * A value-update event whose only payload is a new integer value.
 */
using UnityEngine;
using WelbeVel.UI;

namespace WelbeVel.Events
{
	public class SelectionValueEvent : UIUpdateValueEvent
	{
		private int newValue;
		
		public int NewValue {
			get {
				return newValue;
			}

			set {
				newValue = value;
			}
		}
	}
}
