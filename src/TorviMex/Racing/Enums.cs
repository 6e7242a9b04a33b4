/*
 * The mode, course, direction, opponent and reward kinds that a race level's settings pick from.
 */
namespace TorviMex.Racing
{
	public enum GameModeType
	{
		Classic,
		TimeTrail
	}

	public enum CourseType
	{
		Sprint,
		Circuit
	}

	public enum DirectionType
	{
		Normal,
		Reversed
	}

	public enum OpponentType
	{
		Racer
	}

	public enum RewardType
	{
		Money
	}
}
