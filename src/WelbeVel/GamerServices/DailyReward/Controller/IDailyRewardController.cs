/*
 * Declares a daily-reward controller that holds a model, view and service, is started through Init
 * with the streak settings, and reports its outcomes through two events.
 */
using System;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.View;
using WelbeVel.GamerServices.DailyReward.Service;

namespace WelbeVel.GamerServices.DailyReward.Controller
{
	/// <summary>
	/// What the mediator wires and starts.
	/// </summary>
	public interface IDailyRewardController
	{
		event Action<bool> OnRewardedResult;
		event Action<int> OnRewarded;

		IDailyRewardModel Model { get; set; }
		IDailyRewardView View { get; set; }
		IDailyRewardService Service { get; set; }

		void Init(int maxDays, bool resetAfterAbscence, bool resetAfterMaxDays);
	}
}
