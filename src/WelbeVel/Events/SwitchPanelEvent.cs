/*
 * A UI action event that adds no data beyond its ID and parameters.
 */
using UnityEngine;
using WelbeVel.UI;

namespace WelbeVel.Events
{
	public class SwitchPanelEvent : UIActionEvent {
		public SwitchPanelEvent()
		{

		}
	}
}
