/*
 * A panel that announces itself to the menu from Start and switches its container on or off. Show
 * and Hide set the enabled and visible flags together and then apply visibility to the container.
 */
using UnityEngine;

using WelbeVel.Events;

namespace WelbeVel.UI
{
	public class BasePanel : MonoBehaviour, ISwitchableState, ISwitchableVisual
	{
		[SerializeField, HideInInspector] private int panelID;
		[HideInInspector] [SerializeField] private bool isModular = false;

		private bool isEnabled = false;
		private bool isVisable = false;
		[SerializeField] private GameObject container;


		public int PanelID { get { return panelID;} set { panelID = value;} }

		public virtual bool IsModular { get { return isModular;} set { isModular = value;} }

		public bool IsEnabled { get { return isEnabled;} set { isEnabled = value;} }

		public bool IsVisable { get { return isVisable;} set { isVisable = value;} }

		public GameObject Container { get { return container;} set { container = value;} }

		/// <summary>
		/// Unless listed in the menu's inspector list, a panel that does not raise this is never
		/// shown or hidden by the menu.
		/// </summary>
		protected virtual void Start()
		{
			EventSystem.Instance.Raise (CreateAndReturnEvent ());
		}

		SubscribePanelEvent CreateAndReturnEvent()
		{
			var evt = new SubscribePanelEvent ();
			evt.Panel = this;
			return evt;
		}

		public virtual void Show()
		{
			SetState (true);
			SwitchState ();
		}

		public virtual void Hide()
		{
			SetState (false);
			SwitchState ();
		}

		public void SetState(bool state)
		{
			isEnabled = state;
			isVisable = state;
		}

		public void SwitchState()
		{
			// Without a container only the flags change.
			if (container != null) {
				container.SetActive (isVisable);
			}
		}
	}
}
