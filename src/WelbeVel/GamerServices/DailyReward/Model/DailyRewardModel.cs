/*
 * Holds the streak state that the controller reads and writes: the current day, the configuration
 * set by Init, the trusted time, and the last claim time, where DateTime.MinValue means no claim
 * is stored.
 */
using UnityEngine;
using System;

namespace WelbeVel.GamerServices.DailyReward.Model
{
	[Serializable]
	public class DailyRewardModel : IDailyRewardModel 
	{
		private int currentDay = 0;
		private int maxDays = 0;
		private bool resetAfterAbsence = false;
		private bool resetAfterMaxDays = false;
		private DateTime secureTime;
		private DateTime lastRewardedTime;

		public int CurrentDay
		{
			get
			{
				return currentDay;
			}
			set
			{
				currentDay = value;
			}
		}

		public int MaxDays
		{
			get
			{
				return maxDays;
			}
			set
			{
				maxDays = value;
			}
		}

		public DateTime SecureTime
		{
			get
			{
				return secureTime;
			}
			set
			{
				secureTime = value;
			}
		}

		public DateTime LastRewardedTime
		{
			get
			{
				return lastRewardedTime;
			}
			set
			{
				lastRewardedTime = value;
			}
		}

		public bool ResetAfterAbscence
		{
			get
			{
				return resetAfterAbsence;
			}
			set
			{
				resetAfterAbsence = value;
			}
		}

		public bool ResetAfterMaxDays
		{
			get
			{
				return resetAfterMaxDays;
			}
			set
			{
				resetAfterMaxDays = value;
			}
		}

		/// <summary>
		/// Clears the configuration along with the streak, so MaxDays stays 0 and both flags stay
		/// false until something sets them again.
		/// </summary>
		public void Reset()
		{
			currentDay = 0;
			lastRewardedTime = DateTime.MinValue;
			maxDays = 0;
			resetAfterAbsence = false;
			resetAfterMaxDays = false;
		}
	}
}
