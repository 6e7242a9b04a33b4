/*
 * Unity UI for the daily reward panel. UpdateView fills the first MaxDays slots with the given
 * titles and amounts and greys them out. ShowAvailable reveals the show button. Show hides that
 * button, makes the canvas group visible and interactive, and highlights the slot for the latest
 * claim. Claiming raises OnClaimReward first and then hides the panel.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using WelbeVel.GamerServices.DailyReward.Model;

namespace WelbeVel.GamerServices.DailyReward.View
{
	public class DailyRewardView : MonoBehaviour, IDailyRewardView 
	{
		private IDailyRewardModel model;
		private string[] RewardTitles;
		private string[] RewardAmounts;

		public CanvasGroup CanvasGroup;
		public Image[] RewardIconImages;
		public Image[] BorderImages;
		public Text[] RewardTitleLabels;
		public Text[] RewardAmountLabels;
		public Button ShowButton;
		public Button ClaimButton;
		public Color DisabledColor;
		public Color BGColorEnabled;
		public float AnimateTime = 1.0f;

		public event Action OnClaimReward;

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

		private void Awake()
		{
			if (ShowButton != null)
			{
				ShowButton.onClick.AddListener(Show);
			}

			if (ClaimButton != null)
			{
				ClaimButton.onClick.AddListener(ClaimReward);
			}

			// The show button stays hidden until ShowAvailable is called.
			ChangeButtonState(ShowButton, false);
		}

		public virtual void UpdateView()
		{
			UpdateInformation();
		}

		public void SetRewardTitles(string[] titles)
		{
			RewardTitles = titles;
		}

		public void SetRewardAmounts(string[] amounts)
		{
			RewardAmounts = amounts;
		}

		public void ShowAvailable()
		{
			ChangeButtonState(ShowButton, true);
		}

		public virtual void Show()
		{
			ChangeButtonState(ShowButton, false);

			SetCanvasGroupState(true);

			UpdateCurrentDay();

		}

		public virtual void Hide()
		{
			ChangeButtonState(ShowButton, false);

			SetCanvasGroupState(false);
		}
		
		public virtual void ClaimReward()
		{
			// The handler runs before Hide, while the panel is still visible.
			if (OnClaimReward != null)
			{
				OnClaimReward();
			}

			Hide();
		}

		private void ChangeButtonState(Button btn, bool state)
		{
			if (btn != null)
			{
				btn.gameObject.SetActive(state);
			}
		}

		private void SetCanvasGroupState(bool state)
		{
			CanvasGroup.alpha = (state == true) ? 1.0f : 0.0f;
			CanvasGroup.interactable = state;
			CanvasGroup.blocksRaycasts = state;
		}

		/// <summary>
		/// Alpha changes by one unit per second whatever AnimateTime is, so an AnimateTime of 0.5
		/// leaves alpha near 0.5. The final block then sets alpha to exactly 1 or 0.
		/// </summary>
		private IEnumerator Animate(bool show)
		{
			float counter = 0.0f;

			while (counter < AnimateTime)
			{
				counter += Time.deltaTime;

				if (show)
				{
					CanvasGroup.alpha += Time.deltaTime;
				}
				else
				{
					CanvasGroup.alpha -= Time.deltaTime;
				}

				yield return null;
			}

			// Overshoot check

			if (show)
			{
				CanvasGroup.alpha = 1.0f;
				CanvasGroup.interactable = true;
				CanvasGroup.blocksRaycasts = true;
			}
			else
			{
				CanvasGroup.alpha = 0.0f;
				CanvasGroup.interactable = false;
				CanvasGroup.blocksRaycasts = false;
			}
		}

		private void UpdateCurrentDay()
		{
			// The controller has already incremented CurrentDay after granting, so slot CurrentDay
			// - 1 is the day just claimed. For example, CurrentDay 3 highlights slot 2.
			int i = model.CurrentDay - 1;

			if (i < 0)
			{
				i = 0;
			}
			else if (i >= model.MaxDays)
			{
				// Clamps to the last slot; with MaxDays 0 this gives -1.
				i = model.MaxDays - 1;
			}

			if (RewardTitleLabels[i] != null)
			{
				RewardTitleLabels[i].color = Color.white;
			}

			if (RewardAmountLabels[i] != null)
			{
				RewardAmountLabels[i].color = Color.white;
			}
		
			if (RewardIconImages[i] != null)
			{
				RewardIconImages[i].color = BGColorEnabled;
			}

			if (RewardTitleLabels[i] != null)
			{
				RewardTitleLabels[i].text = "Today";
			}

			if (BorderImages[i] != null)
			{
				Color col = BorderImages[i].color;
				col.a = 1.0f;
				BorderImages[i].color = col;
			}
		}

		private void UpdateInformation()
		{
			// The title, amount, icon and label arrays must each hold at least MaxDays entries.
			for (int iii = 0; iii < model.MaxDays; iii++)
			{
				if (RewardTitleLabels[iii] != null)
				{
					RewardTitleLabels[iii].text = RewardTitles[iii];
					RewardTitleLabels[iii].color = DisabledColor;
				}

				if (RewardAmountLabels[iii] != null)
				{
					RewardAmountLabels[iii].text = RewardAmounts[iii];
					RewardAmountLabels[iii].color = DisabledColor;
				}

				if (RewardIconImages[iii] != null)
				{
					RewardIconImages[iii].color = DisabledColor;
				}
			}
		}
	}
}
