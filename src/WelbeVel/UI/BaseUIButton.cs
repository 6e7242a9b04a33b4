/*
 * Turns a click into one event chosen by the configured action, filled from the inspector fields
 * for that action. onClick picks a raiser, and the raiser copies its ID, direction, step and
 * parameter fields into a new event and sends it through EventSystem; listeners then filter by ID.
 * Fields for the other actions are kept but ignored, and action None raises nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Events;

namespace WelbeVel.UI
{
	[Serializable]
	public class BaseUIButton : BaseUIElement, IUIAction, IUIButton 
	{
		public float delay = .2f;

		[SerializeField] private UIAction action;
		[SerializeField] private bool useCustomParameters = false;

		/// <summary>
		/// Selection fields: steps are whole index moves, which BaseSelection adds to or subtracts
		/// from its index.
		/// </summary>
		[SerializeField] private UISelection selectionDirection;
		[SerializeField] private int selectionID;
		[SerializeField] private int selectionSteps = 1;
		[SerializeField] private bool selectionGoToEnd = false;
		[SerializeField] private List<MetaData> selectionParameters = new List<MetaData>();

		/// <summary>
		/// UpDown fields: steps are fractional amounts added to or subtracted from BaseUpDown's
		/// value.
		/// </summary>
		[SerializeField] private UIUpDown upDownDirection;
		[SerializeField] private int upDownID;
		[SerializeField] private float upDownSteps = .1f;
		[SerializeField] private bool upDownGoToEnd = false;
		[SerializeField] private List<MetaData> upDownParameters = new List<MetaData>();

		/// <summary>
		/// The menu shows every panel with this ID and hides the others.
		/// </summary>
		[SerializeField] private int panelID;
		[SerializeField] private List<MetaData> switchPanelParameters = new List<MetaData>();

		[SerializeField] private int customActionID;
		[SerializeField] private List<MetaData> customActionParameters = new List<MetaData>();

		[SerializeField] private int toggleStateID;
		[SerializeField] private bool toggleState = false;
		[SerializeField] private List<MetaData> toggleStateParameters = new List<MetaData>();

		/// <summary>
		/// Must equal a modular panel's PanelID exactly; unlike the CheckID listeners, that panel
		/// does not treat 0 as matching all.
		/// </summary>
		[SerializeField] private int notificationID;
		[SerializeField] private List<MetaData> notificationParameters = new List<MetaData>();

		private bool oneClick = false;
		private float timerForDoubleClick;
		public bool DoubleClickLimit = false;


		public UIAction Action { get{ return action;} set{ action = value;} }
		public bool UseCustomParameters { get{ return useCustomParameters;} set{ useCustomParameters = value;} }

		public UISelection Selection { get{ return selectionDirection;} set{ selectionDirection = value;} }
		public int SelectionID { get{ return selectionID;} set{ selectionID = value;} }
		public int SelectionSteps { get{ return selectionSteps;} set{ selectionSteps = value;} }
		public bool SelectionGoToEnd { get{ return selectionGoToEnd;} set{ selectionGoToEnd = value;} }
		public List<MetaData> SelectionParameters { get{ return selectionParameters;} set{ selectionParameters = value;} }

		public UIUpDown UpDown { get{ return upDownDirection;} set{ upDownDirection = value;} }
		public int UpDownID { get{ return upDownID;} set{ upDownID = value;} }
		public float UpDownSteps { get{ return upDownSteps;} set{ upDownSteps = value;} }
		public bool UpDownGoToEnd { get{ return upDownGoToEnd;} set{ upDownGoToEnd = value;} }
		public List<MetaData> UpDownParameters { get{ return upDownParameters;} set{ upDownParameters = value;} }

		public int PanelID { get{ return panelID;} set{ panelID = value;} }
		public List<MetaData> SwitchPanelParameters { get{ return switchPanelParameters;} set{ switchPanelParameters = value;} }

		public int CustomActionID { get{ return customActionID;} set{ customActionID = value;} }
		public List<MetaData> CustomActionParameters { get{ return customActionParameters;} set{ customActionParameters = value;} }

		public int ToggleStateID { get{ return toggleStateID;} set{ toggleStateID = value;} }
		public bool ToggleState { get{ return toggleState;} set{ toggleState = value;} }
		public List<MetaData> ToggleStateParameters { get{ return toggleStateParameters;} set{ toggleStateParameters = value;} }

		public int NotificationID { get{ return notificationID;} set{ notificationID = value;} }
		public List<MetaData> NotificationParameters { get{ return notificationParameters;} set{ notificationParameters = value;} }


		/// <summary>
		/// Called on each click; the switch reads Action at that moment, so changing it between
		/// clicks changes which event goes out.
		/// </summary>
		public virtual void onClick()
		{
			switch (Action) {
				case UIAction.CustomAction:
					RaiseCustomActionEvent ();
					break;
				case UIAction.Selection:
					RaiseSelectionEvent ();
					break;
				case UIAction.SwitchPanel:
					RaiseSwitchPanelEvent ();
					break;
				case UIAction.ToggleState:
					RaiseToggleStateEvent ();
					break;
				case UIAction.UpDown:
					RaiseUpDownEvent ();
					break;
				case UIAction.Notification:
					RaiseNotificationsEvent ();
					break;
			}
		}

		void RaiseToggleStateEvent()
		{
			var evt = new ToggleStateEvent ();
			evt.ID = toggleStateID;
			// Toggle carries the configured state itself; nothing here flips it between clicks.
			evt.Toggle = toggleState;
			// ToArray builds a new array, so adding or removing list entries later does not change
			// an event already raised.
			evt.Parameters = toggleStateParameters.ToArray ();

			EventSystem.Instance.Raise (evt);
		}

		void RaiseSelectionEvent()
		{
			var evt = new SelectionEvent ();
			// An ID of 0 makes every BaseSelection respond, since CheckID treats 0 as matching
			// all.
			evt.ID = selectionID;
			evt.Direction = selectionDirection;
			evt.GoToEnd = selectionGoToEnd;
			evt.Steps = selectionSteps;

			evt.Parameters = selectionParameters.ToArray ();

			EventSystem.Instance.Raise (evt);
		}

		void RaiseSwitchPanelEvent()
		{
			var evt = new SwitchPanelEvent ();
			evt.ID = panelID;
			evt.Parameters = switchPanelParameters.ToArray ();

			EventSystem.Instance.Raise (evt);
		}

		void RaiseUpDownEvent()
		{
			var evt = new UpDownEvent ();
			// As with selections, ID 0 reaches every BaseUpDown.
			evt.ID = upDownID;
			evt.Direction = upDownDirection;
			evt.Steps = upDownSteps;
			evt.GoToEnd = upDownGoToEnd;
			evt.Parameters = upDownParameters.ToArray ();

			EventSystem.Instance.Raise (evt);
		}

		void RaiseCustomActionEvent()
		{
			var evt = new CustomActionEvent ();
			// Receivers that set IsEnabled compare this ID with their own through CheckID.
			evt.ID = customActionID;
			evt.Parameters = customActionParameters.ToArray ();

			EventSystem.Instance.Raise (evt);
		}

		void RaiseNotificationsEvent()
		{
			var evt = new NotificationEvent ();
			evt.ID = notificationID;
			evt.Parameters = notificationParameters.ToArray ();
			// With OverrideValues false the modular panel shows its existing content without
			// calling Choice.
			evt.OverrideValues = false;

			EventSystem.Instance.Raise (evt);
		}
	}
}
