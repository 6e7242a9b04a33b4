/*
 * An empty BaseEvent subclass, a sibling of UIEvent, with no data.
 */
namespace WelbeVel.Events
{
	public class GameEvent : BaseEvent
	{
		public GameEvent()
		{

		}
	}
}
