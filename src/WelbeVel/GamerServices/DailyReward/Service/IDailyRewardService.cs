using System;
using WelbeVel.Utility;

namespace WelbeVel.GamerServices.DailyReward.Service
{
	/// <summary>
	/// Streak storage and the trusted time, as the controller uses them.
	/// </summary>
	public interface IDailyRewardService
	{
		ILoadSave LoadSave { get; set; }

		int LoadCurrentDay();
		DateTime LoadLastRewardedDay();
		void SaveCurrentDay(int day);
		void SaveLastRewardedDay(DateTime time);
		DateTime GetSecureTime();
	}
}
