/*
 * One reward entry: a display name and an amount, editable in the inspector through its serialized
 * fields.
 */
using System;
using UnityEngine;

namespace WelbeVel.GamerServices.DailyReward.Model
{
	[Serializable]
	public class RewardModel : IRewardModel 
	{
		[SerializeField]
		private string name;
		[SerializeField]
		private int amount;

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public int Amount
		{
			get
			{
				return amount;
			}
			set
			{
				amount = value;
			}
		}
	}
}
