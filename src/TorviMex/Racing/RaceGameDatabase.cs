using UnityEngine;
using VELVADOR.NFS;

namespace TorviMex.Racing
{
	/// <summary>
	/// The game's racing data, loaded from Resources as "RaceGameDatabase": the next race, the
	/// level groups with their progress, the cars and the opponents. Progress lives in PlayerPrefs.
	/// </summary>
	public class RaceGameDatabase : ScriptableObject
	{
		public RaceInformation RaceInformation = new RaceInformation();
		public GameProgress GameProgressConfig = new GameProgress();
		public CarsConfig Cars = new CarsConfig();
		public OpponentGenerator OpponentGenerator = new OpponentGenerator();

		private void OnEnable()
		{
			Cars.RaceInformation = RaceInformation;
		}

		public int GetCurrentMoney()
		{
			return Global.GetMoney();
		}

		public void SaveGameProgress()
		{
			GameProgressConfig.Save();
		}

		/// <summary>
		/// Unlocks the first group's first level. A tutorial never unlocks the level after it, so
		/// while that level is a tutorial the next one is unlocked too.
		/// </summary>
		public void UnlockFirstLevel()
		{
			if (GameProgressConfig.LevelGroups.Length == 0 || GameProgressConfig.LevelGroups[0].Levels.Length == 0)
				return;

			RaceLevelConfig level = GameProgressConfig.LevelGroups[0].Levels[0];
			GameProgressConfig.Unlock(level);

			while (level != null && level.LevelName.Contains("Tutorial"))
			{
				level = GameProgressConfig.NextLevel(level);
				if (level != null)
					GameProgressConfig.Unlock(level);
			}
		}

		/// <summary>
		/// Marks the won level as completed and unlocked, saves it with its stars, and tells its
		/// group when every level of the group is completed.
		/// </summary>
		public void SaveLevelUnlocked(string sceneName, string levelName)
		{
			RaceLevelConfig level = GameProgressConfig.FindLevel(sceneName, levelName);
			if (level == null)
				return;

			level.Completed = true;
			level.Save();
			GameProgressConfig.Unlock(level);

			if (level.Group != null)
				level.Group.CheckFullyUnlocked();
		}

		/// <summary>
		/// Unlocks the level after the race's level, across groups.
		/// </summary>
		public void UnlockNextLevel()
		{
			if (RaceInformation.LevelConfig == null)
				return;

			RaceLevelConfig next = GameProgressConfig.NextLevel(RaceInformation.LevelConfig);
			if (next != null)
				GameProgressConfig.Unlock(next);
		}
	}
}
