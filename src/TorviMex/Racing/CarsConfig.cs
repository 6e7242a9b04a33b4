using System;
using UnityEngine;

namespace TorviMex.Racing
{
	/// <summary>
	/// Every car of the garage. Load and Save keep the bought cars and the chosen car in
	/// PlayerPrefs; a car that costs nothing is always unlocked.
	/// </summary>
	[Serializable]
	public class CarsConfig
	{
		private const string CAR_UNLOCKED_PREFIX = "CarUnlocked_";
		private const string CURRENT_CAR_KEY = "CurrentCar";

		public CarConfig[] Cars = new CarConfig[0];

		/// <summary>
		/// Set by RaceGameDatabase when it loads; the chosen car is stored from and restored into it.
		/// </summary>
		[NonSerialized]
		public RaceInformation RaceInformation;

		public CarConfig[] AllCars()
		{
			return Cars;
		}

		/// <summary>
		/// Restores which cars are unlocked and makes the stored car the race's car. Without a
		/// stored unlocked car the first car is chosen.
		/// </summary>
		public void Load()
		{
			string current = PlayerPrefs.GetString(CURRENT_CAR_KEY, string.Empty);
			CarConfig chosen = Cars.Length > 0 ? Cars[0] : null;

			foreach (CarConfig car in Cars)
			{
				car.Unlocked = car.CarCost <= 0 || PlayerPrefs.GetInt(CAR_UNLOCKED_PREFIX + car.CarName, 0) == 1;
				car.UpdateStats();
				if (car.Unlocked && car.CarName == current)
					chosen = car;
			}

			if (chosen != null)
				RaceInformation.SetCarConfig(chosen);
		}

		public void Save()
		{
			foreach (CarConfig car in Cars)
			{
				PlayerPrefs.SetInt(CAR_UNLOCKED_PREFIX + car.CarName, car.Unlocked ? 1 : 0);
			}

			if (RaceInformation.CurrentCarConfig != null)
				PlayerPrefs.SetString(CURRENT_CAR_KEY, RaceInformation.CurrentCarConfig.CarName);
		}
	}
}
