using System;
using UnityEngine;

namespace TorviMex.Racing
{
	/// <summary>
	/// What the next race uses: the chosen level and its scene, and the chosen car and its prefab.
	/// The data names a first car; choosing another car replaces both car and prefab.
	/// </summary>
	[Serializable]
	public class RaceInformation
	{
		public RaceLevelConfig LevelConfig;
		public string SceneName = string.Empty;
		public CarConfig CurrentCarConfig;
		public GameObject PlayerPrefab;

		public void SetLevelConfig(RaceLevelConfig config)
		{
			LevelConfig = config;
		}

		public void SetSceneName(string sceneName)
		{
			SceneName = sceneName;
		}

		public void SetCarConfig(CarConfig config)
		{
			CurrentCarConfig = config;
			PlayerPrefab = config.Prefab;
		}
	}
}
