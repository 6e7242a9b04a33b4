/*
 * Serializable data for one action button: the action to run, whether the panel should close after
 * it, and the button's label.
 */
using UnityEngine;
using UnityEngine.Events;

namespace WelbeVel.UI.Notifications
{
	[System.Serializable]
	public class UnityActionWrapper 
	{
		[SerializeField]
		private UnityAction action;
		[SerializeField]
		private bool closePanelAfterAction;
		[SerializeField]
		private string buttonLabel;

		public UnityActionWrapper()
		{

		}

		public UnityAction Action
		{
			get
			{
				return action;
			}
			set
			{
				action = value;
			}
		}
		
		public bool ClosePanelAfterAction
		{
			get
			{
				return closePanelAfterAction;
			}
			set
			{
				closePanelAfterAction = value;
			}
		}

		public string ButtonLabel
		{
			get
			{
				return buttonLabel;
			}
			set
			{
				buttonLabel = value;
			}
		}
	}
}
