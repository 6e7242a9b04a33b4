using System;

namespace TorviMex.Racing
{
	/// <summary>
	/// The level groups in play order and their progress. Every unlock is written to PlayerPrefs
	/// at once and raises OnLevelUnlocked.
	/// </summary>
	[Serializable]
	public class GameProgress
	{
		public static event Action<RaceLevelConfig> OnLevelUnlocked;

		public RaceLevelGroupConfig[] LevelGroups = new RaceLevelGroupConfig[0];

		public void Load()
		{
			foreach (RaceLevelGroupConfig group in LevelGroups)
			{
				foreach (RaceLevelConfig level in group.Levels)
				{
					level.Load();
				}
			}
		}

		public void Save()
		{
			foreach (RaceLevelGroupConfig group in LevelGroups)
			{
				foreach (RaceLevelConfig level in group.Levels)
				{
					level.Save();
				}
			}
		}

		public RaceLevelConfig FindLevel(string sceneName, string levelName)
		{
			foreach (RaceLevelGroupConfig group in LevelGroups)
			{
				foreach (RaceLevelConfig level in group.Levels)
				{
					if (group.SceneName == sceneName && level.LevelName == levelName)
						return level;
				}
			}
			return null;
		}

		/// <summary>
		/// The level after this one: the next of its group, or after a group's last level the next
		/// group's first. Null after the very last level.
		/// </summary>
		public RaceLevelConfig NextLevel(RaceLevelConfig current)
		{
			bool found = false;

			foreach (RaceLevelGroupConfig group in LevelGroups)
			{
				foreach (RaceLevelConfig level in group.Levels)
				{
					if (found)
						return level;
					found = level == current;
				}
			}
			return null;
		}

		public void Unlock(RaceLevelConfig level)
		{
			level.Unlocked = true;
			level.SaveUnlocked();

			if (OnLevelUnlocked != null)
				OnLevelUnlocked(level);
		}
	}
}
