/*
 * Hooks into BaseEventHandler's enable, disable, selection-change and custom action events and
 * defers each to the base implementation. The selection handler returns early when IsEnabled is
 * false.
 */
using UnityEngine;
using WelbeVel.UI;

namespace VELVADOR.UI
{
	public class BuyCars : BaseEventHandler
	{
		public int BuyResultID;

		protected override void OnEnable()
		{
			base.OnEnable();
		}

		protected override void OnDisable()
		{
			base.OnDisable();
		}
		

		protected override void OnChangeSelectionEvent (WelbeVel.Events.SelectionValueEvent evt)
		{
			base.OnChangeSelectionEvent (evt);

			if(!IsEnabled)
				return;
		}

		protected override void OnCustomActionEvent(WelbeVel.Events.CustomActionEvent evt)
		{
			base.OnCustomActionEvent(evt);
		}

		
	}
}
