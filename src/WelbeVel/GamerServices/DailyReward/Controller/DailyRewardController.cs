/*
 * Runs the daily reward streak. Init copies the settings into the model, loads the stored day and
 * last claim time, asks the service for a trusted time, and decides whether a reward is due. If
 * one is due, it is granted at once. Granting raises OnRewardedResult and then OnRewarded,
 * advances CurrentDay and saves. Model, View and Service must all be set before Init, because
 * every step reads or writes them.
 */
using UnityEngine;
using System;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.View;
using WelbeVel.GamerServices.DailyReward.Service;

namespace WelbeVel.GamerServices.DailyReward.Controller
{
	public class DailyRewardController : IDailyRewardController
	{
		[SerializeField]
		private IDailyRewardModel model;
		[SerializeField]
		private IDailyRewardView view;
		[SerializeField]
		private IDailyRewardService service;
		[SerializeField]
		private bool rewardAvailable;

		/// <summary>
		/// Raised by CheckForReward with whether a reward was due at that moment.
		/// </summary>
		public event Action<bool> OnRewardedResult;
		/// <summary>
		/// Raised with the 0-based day being granted, read before CurrentDay is incremented.
		/// </summary>
		public event Action<int> OnRewarded;

		/// <summary>
		/// Gates most of the logging in CheckRewardResult; the RewardDay log there is written
		/// regardless.
		/// </summary>
		private bool DEBUG = true;

		public IDailyRewardModel Model
		{
			get 
			{
				return model;
			}
			set
			{
				model = value;
			}
		}

		public IDailyRewardView View
		{
			get 
			{
				return view;
			}
			set
			{
				view = value;
			}
		}

		public IDailyRewardService Service
		{
			get 
			{
				return service;
			}
			set
			{
				service = value;
			}
		}

		public bool RewardAvailable
		{
			get 
			{
				return rewardAvailable;
			}
			set
			{
				rewardAvailable = value;
			}
		}

		public void Init(int maxDays, bool resetAfterAbscence, bool resetAfterMaxDays)
		{
			model.ResetAfterAbscence = resetAfterAbscence;
			model.ResetAfterMaxDays = resetAfterMaxDays;
			model.MaxDays = maxDays;

			// Load must come before the check, which compares the stored day and time against
			// SecureTime.
			Load();

			// May block while the service tries its time servers in turn; SecureTime is
			// DateTime.MinValue if none answers.
			CheckSecureTime();

			// The check itself can reset and save the streak when the player was away too long.
			rewardAvailable = CheckRewardResult();

			UpdateView();

			// ShowAvailable grants the reward here during Init, not when the player presses a
			// button.
			if (rewardAvailable)
			{
				ShowAvailable();
			}
		}

		public void CheckForReward()
		{
			if (CheckRewardResult())
			{
				onRewardedResult(true);

				// The check runs a second time here, so a reset inside CheckRewardResult takes
				// effect before granting.
				SetRewarded();
			}
			else
			{
				onRewardedResult(false);
			}
		}

		public void Reset()
		{
			model.Reset();
			// Save stores SecureTime as the last rewarded time, so after a reset the day-0 check
			// sees a claim dated today.
			Save();
		}

		public void UpdateView()
		{
			view.UpdateView();
		}

		public void Load()
		{
			model.CurrentDay = service.LoadCurrentDay();
			model.LastRewardedTime = service.LoadLastRewardedDay();
		}

		public void Save()
		{
			service.SaveCurrentDay(model.CurrentDay);
			// The current trusted time is written as the claim time, not LastRewardedTime; with no
			// server reply this is DateTime.MinValue.
			service.SaveLastRewardedDay(model.SecureTime);
		}

		private void ShowAvailable()
		{
			CheckForReward();

			view.ShowAvailable();
		}

		private void CheckSecureTime()
		{
			model.SecureTime = service.GetSecureTime();
		}

		private void SetRewarded()
		{
			onRewarded(model.CurrentDay);

			// For example, the first claim raises day 0 and leaves CurrentDay at 1.
			model.CurrentDay++;

			if (model.ResetAfterMaxDays)
			{
				// With MaxDays 7, the claim that raises day 6 makes CurrentDay 7, which restarts
				// the streak at 0.
				if (model.CurrentDay >= model.MaxDays)
				{
					Reset();
				}
			}

			Save();
		}

		private void onRewarded(int day)
		{
			if (OnRewarded != null)
			{
				OnRewarded(day);
			}
		}

		private void onRewardedResult(bool result)
		{
			if (OnRewardedResult != null)
			{
				OnRewardedResult(result);
			}
		}

		/// <summary>
		/// Returns true on day 0 unless the streak was reset today. With day &gt; 0 it compares
		/// calendar dates: a last date and the next one (difference 1) gives true, while the same day
		/// gives false; a last reward claimed without a trusted time counts once one is known.
		/// </summary>
		private bool CheckRewardResult()
		{
			if (DEBUG)
				Debug.Log("DailyReward - @CheckForReward");
			
			
			Debug.Log("RewardDay: " + model.CurrentDay);
			
			if (model.CurrentDay == 0)
			{
				if (DEBUG)
					Debug.Log("RewardDay = 0 so return true, unless the streak was reset today.");

				// Example: after a reset today, the stored date equals SecureTime's date, so the
				// first reward waits for the next calendar day.
				return model.LastRewardedTime == DateTime.MinValue || model.LastRewardedTime.Date < model.SecureTime.Date;
			}
			
			if (model.CurrentDay > 0)
			{
				if (DEBUG)
					Debug.Log("RewardDay is above 0, so look futher.");
				
				// A streak with no stored time (claimed while no time server answered) qualifies once
				// a trusted time is known.
				if (model.LastRewardedTime == DateTime.MinValue)
				{
					if (DEBUG)
						Debug.Log("LastRewardedTime is DateTime.MinValue, so nothing changed. Return true once SecureTime is known!");

					return model.SecureTime != DateTime.MinValue;
				}
				
				if (model.LastRewardedTime != DateTime.MinValue)
				{
					if (DEBUG)
						Debug.Log("LastRewardedTime is not DateTime.MinValue, so look futher.");


					// Only calendar dates count: 23:59 on one day to 00:01 on the next gives 1.
					int dayDifference = (model.SecureTime.Date - model.LastRewardedTime.Date).Days;
					
					if (dayDifference > 0)
					{
						if (model.ResetAfterAbscence)
						{
							if (DEBUG)
								Debug.Log("ResetAfterAbsence is true, so check the difference between the two days: " + dayDifference);

							if (dayDifference < 2)
							{
								if (DEBUG)
									Debug.Log("Difference is less then 2, so its whithin 1 day!");

								return true;
							}
							else if (dayDifference >= 2)
							{
								if (DEBUG)
									Debug.Log("Difference is more then 2, so its more then 1 day! Reset progress and reward day one again.");

								// Reset writes today's SecureTime, so the restarted streak grants
								// day 0 tomorrow, not now.
								Reset();

								Save();

								return false;
							}
						}
						
						// Without ResetAfterAbscence, any gap of one day or more qualifies, and
						// the streak continues.
						if (DEBUG)
							Debug.Log("SecureTime DayOfYear is above of LastRewardedTime DayOfYear.");
						
						if (DEBUG)
							Debug.Log("SecureTime DayOfYear: " + model.SecureTime.DayOfYear.ToString());
						
						if (DEBUG)
							Debug.Log("LastRewardedTime DayOfYear: " + model.LastRewardedTime.DayOfYear.ToString());
							
							return true;
					}
					
					// Negative when SecureTime is earlier than the stored time, including when no
					// server answered and SecureTime is DateTime.MinValue.
					if (dayDifference < 0)
					{
						if (DEBUG)
							Debug.Log("SecureTime DayOfYear is under LastRewardedTime DayOfYear.");
						
						if (DEBUG)
							Debug.Log("SecureTime DayOfYear: " + model.SecureTime.DayOfYear.ToString());
						
						if (DEBUG)
							Debug.Log("LastRewardedTime DayOfYear: " + model.LastRewardedTime.DayOfYear.ToString());
						
						return false;
					}
					
					// A difference of 0 means a reward was already taken on this date.
					if (DEBUG)
						Debug.Log("SecureTime DayOfYear is not above or under LastRewardedTime DayOfYear. Maybe its the same.");

					if (DEBUG)
						Debug.Log("SecureTime DayOfYear: " + model.SecureTime.DayOfYear.ToString());
					
					if (DEBUG)
						Debug.Log("LastRewardedTime DayOfYear: " + model.LastRewardedTime.DayOfYear.ToString());
					
					return false;
				}
			}
			
			// Reached only when CurrentDay is negative.
			if (DEBUG)
				Debug.Log("Don't qualify for a reward!");
					
			return false;
		}
	}
}
