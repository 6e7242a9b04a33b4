using System;
using TorviMex.Core;
using UnityEngine;

namespace TorviMex.Racing
{
	[Serializable]
	public class GameModeConfig
	{
		public GameModeType GameModeType;
		public OpponentType OpponentType;
		public int OpponentAmount;
	}

	/// <summary>
	/// One race level. Stars, Unlocked and Completed are progress: Load restores them from
	/// PlayerPrefs (nothing stored means 0 and false) and Save writes them.
	/// </summary>
	public class RaceLevelConfig : LevelConfig
	{
		/// <summary>
		/// The group that lists this level; the group sets it when it loads.
		/// </summary>
		[NonSerialized]
		public RaceLevelGroupConfig Group;

		public GameModeConfig GameMode = new GameModeConfig();
		public CourseType CourseType;
		public DirectionType DirectionType;
		public int RewardAmount;
		public RewardType RewardType;

		/// <summary>
		/// Best result so far, 0 to 3.
		/// </summary>
		public int Stars;
		public bool Unlocked;
		/// <summary>
		/// Set once the level has been won.
		/// </summary>
		public bool Completed;

		private string KeyPrefix
		{
			get { return "Level_" + LevelName; }
		}

		public void Load()
		{
			Stars = PlayerPrefs.GetInt(KeyPrefix + "_Stars", 0);
			Unlocked = PlayerPrefs.GetInt(KeyPrefix + "_Unlocked", 0) == 1;
			Completed = PlayerPrefs.GetInt(KeyPrefix + "_Completed", 0) == 1;
		}

		public void Save()
		{
			PlayerPrefs.SetInt(KeyPrefix + "_Stars", Stars);
			PlayerPrefs.SetInt(KeyPrefix + "_Completed", Completed ? 1 : 0);
			SaveUnlocked();
		}

		/// <summary>
		/// Writes only Unlocked, so stars stored earlier survive an unlock made before Load.
		/// </summary>
		public void SaveUnlocked()
		{
			PlayerPrefs.SetInt(KeyPrefix + "_Unlocked", Unlocked ? 1 : 0);
		}
	}
}
