using System;
using WelbeVel.GamerServices.DailyReward.Model;

namespace WelbeVel.GamerServices.DailyReward.View
{
	/// <summary>
	/// What the mediator fills and the controller refreshes; raises OnClaimReward on a claim.
	/// </summary>
	public interface IDailyRewardView
	{
		event Action OnClaimReward;

		IDailyRewardModel Model { get; set; }

		void SetRewardTitles(string[] titles);
		void SetRewardAmounts(string[] amounts);
		void UpdateView();
		void ShowAvailable();
	}
}
