/*
 * Shows one panel at a time by ID: panels register themselves through SubscribePanelEvent, a
 * SwitchPanelEvent shows every panel with the requested ID and hides the rest, and a
 * UIUpdateValueEvent follows each switch.
 */
using UnityEngine;
using System.Collections.Generic;

using WelbeVel.Events;

namespace WelbeVel.UI
{
	public class BaseMenu : MonoBehaviour 
	{
		public BasePanel StartPanel;
		public List<BasePanel> Panels = new List<BasePanel>();
		public float SwitchDelay = .1f;

		public virtual void OnEnable()
		{
			EventSystem.Instance.AddListener<SubscribePanelEvent> (onSubscribePanel);
			EventSystem.Instance.AddListener<SwitchPanelEvent> (onSwitchPanel);
			// Called by name, so renaming SwitchOnStart breaks it; the delay leaves time for
			// panels to register before the start panel is shown.
			Invoke("SwitchOnStart", SwitchDelay);
		}

		public virtual void OnDisable()
		{
			EventSystem.Instance.RemoveListener<SubscribePanelEvent> (onSubscribePanel);
			EventSystem.Instance.RemoveListener<SwitchPanelEvent> (onSwitchPanel);
		}

		protected virtual void onSubscribePanel(SubscribePanelEvent evt)
		{
			Panels.Add (evt.Panel);
		}

		protected virtual void onSwitchPanel(SwitchPanelEvent evt)
		{
			SwitchPanel (evt.ID);
		}

		void SwitchOnStart()
		{
			SwitchPanel (StartPanel.PanelID);
		}

		void SwitchPanel(int panelID)
		{
			// Switching before any panel is known does nothing and raises no update event.
			if (Panels == null || Panels.Count <= 0) {
				return;
			}

			foreach (BasePanel panel in Panels)
			{
				if (panel.PanelID == panelID) {
					panel.Show ();
				} else if (panel.PanelID != panelID) {
					panel.Hide ();
				}
			}

			EventSystem.Instance.Raise (new UIUpdateValueEvent ());
		}
	}
}
