/*
 * The empty root type from which every event class here descends.
 */
using UnityEngine;

namespace WelbeVel.Events
{
	public class BaseEvent {
		public BaseEvent()
		{

		}
	}
}
