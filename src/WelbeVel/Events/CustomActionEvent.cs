/*
 * A UI action event that adds nothing to UIActionEvent's ID and parameters.
 */
using UnityEngine;
using WelbeVel.UI;

namespace WelbeVel.Events
{
	public class CustomActionEvent : UIActionEvent {

        public CustomActionEvent()
		{

		}
	}
}
