/*
 * The action-event base of SelectionValueEvent and UpDownValueEvent; it adds no data.
 */
using UnityEngine;
using WelbeVel.UI;

namespace WelbeVel.Events
{
	public class UIUpdateValueEvent : UIActionEvent {
		public UIUpdateValueEvent ()
		{

		}
	}
}
