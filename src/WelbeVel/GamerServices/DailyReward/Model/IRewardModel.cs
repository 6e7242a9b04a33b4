namespace WelbeVel.GamerServices.DailyReward.Model
{
	/// <summary>
	/// One day's reward: its title and the money it pays.
	/// </summary>
	public interface IRewardModel
	{
		string Name { get; }
		int Amount { get; }
	}
}
