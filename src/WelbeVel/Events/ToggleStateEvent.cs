/*
 * A UI action event that adds one boolean, Toggle, to its base's ID and parameters.
 */
using UnityEngine;
using WelbeVel.UI;

namespace WelbeVel.Events
{
	public class ToggleStateEvent : UIActionEvent {

		private bool toggle;

        public ToggleStateEvent() {}

        public bool Toggle
		{
			get
			{
				return toggle;
			}

			set
			{
				toggle = value;
			}
		}
	}
}
