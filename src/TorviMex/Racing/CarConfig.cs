using System;
using UnityEngine;

namespace TorviMex.Racing
{
	[Serializable]
	public class CarStats
	{
		public int EngineToqrue;
		public int MaxSpeed;
		public int Nitro;
	}

	/// <summary>
	/// One car of the garage: its name, logo, price, race prefab and base stats. Whether it is
	/// unlocked is kept by CarsConfig in PlayerPrefs.
	/// </summary>
	public class CarConfig : ScriptableObject
	{
		/// <summary>
		/// The colour choice VisualUpgrade stores for the car body.
		/// </summary>
		private const string BODY_COLOR_KEY = "BODY_COLOR_INDEX_PREFIX";

		public string CarName = string.Empty;
		public Sprite CarLogo;
		public int CarCost;
		public GameObject Prefab;
		public bool Unlocked;
		public CarStats Stats = new CarStats();

		/// <summary>
		/// The stats a race uses. Nothing stores upgrades, so UpdateStats copies the base stats.
		/// </summary>
		[NonSerialized]
		public CarStats CarStatsWithUpgrades = new CarStats();

		private void OnEnable()
		{
			UpdateStats();
		}

		public bool GetUnlocked()
		{
			return Unlocked;
		}

		public int CurrentColorIndex()
		{
			return PlayerPrefs.GetInt(BODY_COLOR_KEY, 0);
		}

		public void UpdateStats()
		{
			CarStatsWithUpgrades = new CarStats();
			CarStatsWithUpgrades.EngineToqrue = Stats.EngineToqrue;
			CarStatsWithUpgrades.MaxSpeed = Stats.MaxSpeed;
			CarStatsWithUpgrades.Nitro = Stats.Nitro;
		}
	}
}
