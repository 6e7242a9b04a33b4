/*
 * Slides one UI bar in or out when a custom action event arrives. The first parameter's string
 * names the bar to show. If it matches BarTarget's name, the bar tweens to DefaultPos; otherwise
 * it tweens below. Showing the upgrade bar also sets the back-button flow to Upgrades.
 */
using UnityEngine;
using WelbeVel.UI;
using WelbeVel.Events;

namespace VELVADOR.UI
{
	public class AnimateBar : BaseEventHandler
	{
		public const string BottomBarName = "BottomBar";
		public const string UpgradeBarName = "UpgradeBar";

		public RectTransform BarTarget;
		public Vector3 DefaultPos;
		public float AnimateTime = 1f;

		Vector3 newPos  = Vector3.zero;


		protected override void OnEnable()
		{
			base.OnEnable();
		}

		protected override void OnDisable()
		{
			base.OnDisable();
		}

		protected override void OnCustomActionEvent (CustomActionEvent evt)
		{
			base.OnCustomActionEvent(evt);

			if(!IsEnabled)
				return;

			// This needs at least one parameter. BackButtonHandler sends BottomBar here to bring
			// the bottom bar back.
			MetaData param = evt.Parameters[0];

			if(BarTarget.name == param.StringType)
			{
				Show();

				if(BarTarget.name == UpgradeBarName)
				{
					BackButtonHandler.MenuFlow = BackButtonHandler.enMenuFlow.Upgrades;
					BackButtonHandler.Check();
				}
			}
			else
			{
				Hide();
			}
		}

		void Show()
		{
			newPos = DefaultPos;
			LeanTween.move(BarTarget, newPos, AnimateTime);
		}

		void Hide()
		{
			newPos = DefaultPos;

			// The hidden position is 100 units below DefaultPos, reached over AnimateTime.
			newPos.y -= 100;

			LeanTween.move(BarTarget, newPos, AnimateTime);
		}
	}
}
