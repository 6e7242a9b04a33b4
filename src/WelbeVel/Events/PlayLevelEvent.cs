using WelbeVel.UI;

namespace  WelbeVel.Events
{
	/// <summary>
	/// UI event raised to start playing a level.
	/// </summary>
	public class PlayLevelEvent : UIEvent
	{
		public PlayLevelEvent()
		{
		}
	}
}
