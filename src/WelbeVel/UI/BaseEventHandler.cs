/*
 * Keeps an IsEnabled flag for a UI element that tracks which events address it. OnEnable
 * subscribes to the one or two event types tied to the configured action and OnDisable removes the
 * same ones. Each handler then sets the flag through CheckIsEnabled, so the last matching event
 * received decides it.
 */
using UnityEngine;
using WelbeVel.Events;

namespace WelbeVel.UI
{
	public class BaseEventHandler : BaseUIElement, IUIAction
	{
		/// <summary>
		/// Chooses which event types OnEnable and OnDisable subscribe to; it should not change
		/// while the component is enabled, since OnDisable picks the listeners to remove from its
		/// current value.
		/// </summary>
		[SerializeField, HideInInspector] private UIAction action;
		/// <summary>
		/// Compared against event IDs through CheckID, so an event with ID 0 addresses this element
		/// whatever its id.
		/// </summary>
		[SerializeField, HideInInspector] private int id;


		[HideInInspector] [SerializeField] private bool isEnabled;


		public UIAction Action { get{ return action;} set { action = value; } }

		public int ID { get { return id;} set { id = value;} }

		public bool IsEnabled { get { return isEnabled;} set { isEnabled = value;} }

		protected virtual void OnEnable()
		{
			if (action == UIAction.None) {
				return;
			}

			switch (action) {
				case UIAction.CustomAction:
					EventSystem.Instance.AddListener<CustomActionEvent> (OnCustomActionEvent);
					break;
				case UIAction.Notification:
					EventSystem.Instance.AddListener<NotificationEvent> (OnNotificationEvent);
					break;
				case UIAction.Selection:
					EventSystem.Instance.AddListener<SelectionEvent> (OnSelectionEvent);
					// Selection and UpDown listen both to the command event and to the value event
					// their controls raise after changing.
					EventSystem.Instance.AddListener<SelectionValueEvent> (OnChangeSelectionEvent);
					break;
				case UIAction.SwitchPanel:
					EventSystem.Instance.AddListener<SwitchPanelEvent> (OnSwitchPanelEvent);
					break;
				case UIAction.ToggleState:
					EventSystem.Instance.AddListener<ToggleStateEvent> (OnToggleState);
					break;
				case UIAction.UpDown:
					EventSystem.Instance.AddListener<UpDownEvent> (OnUpdownEvent);
					EventSystem.Instance.AddListener<UpDownValueEvent> (OnChangeUpdownValue);
					break;
			}
		}

		protected virtual void OnDisable()
		{
			if (action == UIAction.None) {
				return;
			}

			switch (action) {
				case UIAction.CustomAction:
					EventSystem.Instance.RemoveListener<CustomActionEvent> (OnCustomActionEvent);
					break;
				case UIAction.Notification:
					EventSystem.Instance.RemoveListener<NotificationEvent> (OnNotificationEvent);
					break;
				case UIAction.Selection:
					EventSystem.Instance.RemoveListener<SelectionEvent> (OnSelectionEvent);
					EventSystem.Instance.RemoveListener<SelectionValueEvent> (OnChangeSelectionEvent);
					break;
				case UIAction.SwitchPanel:
					EventSystem.Instance.RemoveListener<SwitchPanelEvent> (OnSwitchPanelEvent);
					break;
				case UIAction.ToggleState:
					EventSystem.Instance.RemoveListener<ToggleStateEvent> (OnToggleState);
					break;
				case UIAction.UpDown:
					EventSystem.Instance.RemoveListener<UpDownEvent> (OnUpdownEvent);
					EventSystem.Instance.RemoveListener<UpDownValueEvent> (OnChangeUpdownValue);
					break;
			}
		}

		/// <summary>
		/// Handlers are virtual so subclasses can react further; an override that skips
		/// CheckIsEnabled leaves IsEnabled unchanged.
		/// </summary>
		protected virtual void OnSelectionEvent(SelectionEvent evt)
		{
			isEnabled = CheckIsEnabled(UIAction.Selection, evt.ID);	
		}

		protected virtual void OnChangeSelectionEvent(SelectionValueEvent evt)
		{
			isEnabled = CheckIsEnabled(UIAction.Selection, evt.ID);
		}

		protected virtual void OnSwitchPanelEvent(SwitchPanelEvent evt)
		{
			isEnabled = CheckIsEnabled(UIAction.SwitchPanel, evt.ID);
		}

		protected virtual void OnUpdownEvent(UpDownEvent evt)
		{
			isEnabled = CheckIsEnabled(UIAction.UpDown, evt.ID);
		}

		protected virtual void OnChangeUpdownValue(UpDownValueEvent evt)
		{
			isEnabled = CheckIsEnabled(UIAction.UpDown, evt.ID);
		}

		protected virtual void OnCustomActionEvent(CustomActionEvent evt)
		{
			isEnabled = CheckIsEnabled(UIAction.CustomAction, evt.ID);
		}

		protected virtual void OnNotificationEvent(NotificationEvent evt)
		{
			isEnabled = CheckIsEnabled(UIAction.Notification, evt.ID);
		}

		protected virtual void OnToggleState(ToggleStateEvent evt)
		{
			isEnabled = CheckIsEnabled(UIAction.ToggleState, evt.ID);
		}

		/// <summary>
		/// True only when this element's action equals uiAction and the IDs match. With id 3,
		/// events with ID 3 or 0 set IsEnabled true and one with ID 5 sets it false, so an event
		/// for another element clears the flag.
		/// </summary>
		protected bool CheckIsEnabled(UIAction uiAction, int evtID)
		{
			bool matches = false;

			if (action == uiAction) {
				if (CheckID (id, evtID)) {
					matches = true;
				}
			}

			return matches;
		}
	}
}
