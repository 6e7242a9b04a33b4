/*
 * An empty BaseEvent subclass that the UI event types derive from.
 */
using UnityEngine;
using WelbeVel.UI;

namespace WelbeVel.Events
{
	public class UIEvent : BaseEvent
	{
		public UIEvent()
		{

		}
	}
}
