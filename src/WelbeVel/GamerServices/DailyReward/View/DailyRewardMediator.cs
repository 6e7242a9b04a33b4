/*
 * Unity component that builds and wires the daily reward parts. Awake creates the controller,
 * model and service, takes the view from the same GameObject, and passes it the titles and amounts
 * from Rewards. OnEnable subscribes to the controller and view events. Start then calls Init, so
 * the handlers are already attached when Init grants a reward. The day passed to OnRewarded is
 * kept, and a later claim from the view adds the matching Rewards entry's amount.
 */
using UnityEngine;
using WelbeVel.GamerServices.DailyReward.Controller;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.View;
using WelbeVel.GamerServices.DailyReward.Service;
using WelbeVel.Utility;

namespace WelbeVel.GamerServices.DailyReward.View
{
	public class DailyRewardMediator : MonoBehaviour
	{
		private IDailyRewardController controller;
		private WelbeVel.GamerServices.DailyReward.Model.IDailyRewardModel model;
		private IDailyRewardView view;
		private IDailyRewardService service;

		private ILoadSave LoadSave;

		public bool ResetAfterAbscence = false;
		public bool ResetAfterMaxDays = false;
		public int MaxDays;
		public RewardModel[] Rewards;

		/// <summary>
		/// The last day passed to OnRewarded; it stays 0 until a reward is granted.
		/// </summary>
		private int day;

		private void Awake ()
		{
			controller = new DailyRewardController();
			model = new DailyRewardModel();
			// The view must be a component on this same GameObject.
			view = GetComponent<IDailyRewardView>();
			service = new DailyRewardService();

			controller.Model = model;
			controller.View = view;
			controller.Service = service;
			view.Model = model;

			// Entries map by index to the view's label arrays, which must have at least MaxDays
			// slots.
			view.SetRewardAmounts(GetRewardAmounts(Rewards));
			view.SetRewardTitles(GetRewardTitles(Rewards));

			// The service is not used until Init in Start, so setting this after wiring is in
			// time.
			service.LoadSave = new PlayerPrefsLoadSave();
		}

		private void OnEnable ()
		{
			controller.OnRewardedResult += controller_OnRewardedResult;
			controller.OnRewarded += controller_OnRewarded;
			view.OnClaimReward += view_OnClaimReward;
		}
		
		private void OnDisable ()
		{
			controller.OnRewardedResult -= controller_OnRewardedResult;
			controller.OnRewarded -= controller_OnRewarded;
			view.OnClaimReward -= view_OnClaimReward;
		}

		private void Start ()
		{
			controller.Init(MaxDays, ResetAfterAbscence, ResetAfterMaxDays);
		}

		private string[] GetRewardTitles(IRewardModel[] models)
		{
			string[] rewardTitles = new string[models.Length];

			for (int iii = 0; iii < models.Length; iii++)
			{
				rewardTitles[iii] = models[iii].Name;
			}

			return rewardTitles;
		}

		private string[] GetRewardAmounts(IRewardModel[] models)
		{
			string[] rewardAmounts = new string[models.Length];
			
			for (int iii = 0; iii < models.Length; iii++)
			{
				// An Amount of 50 becomes "+50".
				rewardAmounts[iii] = "+" + models[iii].Amount.ToString();
			}
			
			return rewardAmounts;
		}

		#region controller callbacks

		private void controller_OnRewarded (int day)
		{
			Debug.Log("On Rewarded: " + day);

			this.day = day;
		}

		private void controller_OnRewardedResult (bool result)
		{
			Debug.Log("On Rewarded Result: " + result);
		}

		#endregion

		#region view callbacks

		private void view_OnClaimReward ()
		{
			Debug.Log("Reward Claimed!");

			// Indexes with the last granted day, or 0 if none was granted; a streak past the last
			// entry keeps getting the last one.
			RewardModel reward = Rewards[Mathf.Min(day, Rewards.Length - 1)];

			if (reward != null)
			{
				VELVADOR.NFS.Global.AddMoney(reward.Amount);
			}
		}

		#endregion
	}
}
