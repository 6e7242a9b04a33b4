using System;
using UnityEngine;

namespace TorviMex.Racing
{
	/// <summary>
	/// A group of levels raced on one map (MapID) of one scene. It counts as unlocked once any of
	/// its levels is, and as fully unlocked once every level is completed.
	/// </summary>
	public class RaceLevelGroupConfig : ScriptableObject
	{
		public string LevelGroupName = string.Empty;
		public int MapID;
		public string SceneName = string.Empty;
		public RaceLevelConfig[] Levels = new RaceLevelConfig[0];

		/// <summary>
		/// Raised with true when every level also has all three stars.
		/// </summary>
		public event Action<bool> OnFullyUnlocked;

		private void OnEnable()
		{
			foreach (RaceLevelConfig level in Levels)
			{
				level.Group = this;
			}
		}

		/// <summary>
		/// Reloads the levels' progress, raises OnFullyUnlocked when every level is completed, and
		/// tells whether any level is unlocked.
		/// </summary>
		public bool CheckUnlockedState()
		{
			bool unlocked = false;

			foreach (RaceLevelConfig level in Levels)
			{
				level.Load();
				unlocked |= level.Unlocked;
			}

			CheckFullyUnlocked();
			return unlocked;
		}

		public void CheckFullyUnlocked()
		{
			if (Levels.Length == 0)
				return;

			bool allStars = true;

			foreach (RaceLevelConfig level in Levels)
			{
				if (!level.Completed)
					return;
				allStars &= level.Stars >= 3;
			}

			if (OnFullyUnlocked != null)
				OnFullyUnlocked(allStars);
		}
	}
}
