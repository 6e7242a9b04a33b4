using System;

namespace WelbeVel.GamerServices.DailyReward.Model
{
	/// <summary>
	/// Streak state the controller keeps and the view shows.
	/// </summary>
	public interface IDailyRewardModel
	{
		int CurrentDay { get; set; }
		int MaxDays { get; set; }
		DateTime SecureTime { get; set; }
		DateTime LastRewardedTime { get; set; }
		bool ResetAfterAbscence { get; set; }
		bool ResetAfterMaxDays { get; set; }

		void Reset();
	}
}
