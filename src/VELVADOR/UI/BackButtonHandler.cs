/*
 * Tracks which menu is open in the static MenuFlow and decides what a back press does; a back
 * press is Escape or any custom action event. From Base it raises the quit notification. From
 * other menus it raises the events that return to the garage, then resets the flow to Base.
 * SwitchPanelEvents set the flow for garage, level select, store and settings. AnimateBar sets
 * Upgrades and then calls Check.
 */
using WelbeVel.UI;
using UnityEngine.UI;
using WelbeVel.Events;
using UnityEngine;

namespace VELVADOR.UI
{
	public class BackButtonHandler : BaseEventHandler
	{
		public Button BackButtonBtn;
		public GameObject BackButtonImage;
		public GameObject LeaveAppImage;
		
		public enum enMenuFlow
		{
			None = 0,
			
			Base,
			Upgrades,
			
			LevelSelect,
			/// <summary>
			/// The values run from None at 0 to CheckingCar at 7. The explicit 4 matches
			/// CarColorSelect's position, so no value shifts.
			/// </summary>
			CarColorSelect = 4,
			
			Store,
			Settings,
			CheckingCar
		}
		
		/// <summary>
		/// These are matched against SwitchPanelEvent IDs. QuitAppNotificationIndex goes into a
		/// NotificationEvent, so sharing the value 4 with StorePanelIndex causes no clash.
		/// </summary>
		const int GaragePanelIndex = 1;
		const int LevelSelectPanelIndex = 2;
		const int StorePanelIndex = 4;
		const int SettingsPanelIndex = 5;
		const int ColorChooseIndex = 11;
		
		const int QuitAppNotificationIndex = 4;
		const int CheckingCarIndex = 12;
		
		public static enMenuFlow MenuFlow;
		private static BackButtonHandler instance;
		
		protected override void OnEnable ()
		{
			base.OnEnable ();

			EventSystem.Instance.AddListener<SwitchPanelEvent>(OnSwitchPanelEvent);
			
			// The static Check uses this instance, so it needs an enabled handler; OnDisable
			// clears it again.
			instance = this;
			
			MenuFlow = enMenuFlow.Base;
			SwitchState(true, true);
		}
		
		protected override void OnDisable ()
		{
			base.OnDisable ();

			EventSystem.Instance.RemoveListener<SwitchPanelEvent>(OnSwitchPanelEvent);
			
			instance = null;
		}
		
		void OnSwitchPanelEvent(SwitchPanelEvent evt)
		{
			Debug.Log("ID: " + evt.ID);
			
			// Any ID not listed here leaves MenuFlow unchanged.
			if(evt.ID == GaragePanelIndex)
			{
				MenuFlow = enMenuFlow.Base;
				SwitchState(true, true);
			}
			
			if(evt.ID == LevelSelectPanelIndex)
			{
				MenuFlow = enMenuFlow.LevelSelect;
				SwitchState(true, false);

			}
			
			if(evt.ID == StorePanelIndex)
			{
				MenuFlow = enMenuFlow.Store;
				SwitchState(true, false);
			}

			if(evt.ID == SettingsPanelIndex)
			{
				MenuFlow = enMenuFlow.Settings;
				SwitchState(true, false);
			}
		}
		
		protected override void OnCustomActionEvent(CustomActionEvent evt)
		{
			base.OnCustomActionEvent(evt);
			
			if(!IsEnabled)
				return;
			
			// Every custom action event that reaches this handler while it is enabled counts as a
			// back press.
			Handler();
		}

		void LateUpdate()
		{
			// On Android, the back button arrives as Escape.
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				Handler();
			}
		}

		void Handler()
		{
			// None has no case, so a back press in that state does nothing.
			switch(MenuFlow)
			{
				//Exit App
			case enMenuFlow.Base:
				QuitGame();
				break;
				
				//From Upgrades to Base
			case enMenuFlow.Upgrades:
				SwitchToBaseFromUpgrades();
				break;
				
				
				//From Car Change to Base
			case enMenuFlow.CarColorSelect:
				SwitchToBaseFromCarColor();
				break;
				
				
				//From Level Select to Base
			case enMenuFlow.LevelSelect:
				SwitchToBaseFromLevelSelect();
				break;
				
				//From Store to Base
			case enMenuFlow.Store:
				SwitchToBaseFromStore();
				break;
				
				//From Settings to Base
			case enMenuFlow.Settings:
				SwitchToBaseFromSettings();
				break;
				
				//From Checking Car to Base
			case enMenuFlow.CheckingCar:
				SwitchToBaseFromCheckingCar();
				break;
				
			}
		}
		
		void QuitGame()
		{
			NotificationEvent notEvt = new NotificationEvent();
			notEvt.ID = QuitAppNotificationIndex;
			EventSystem.Instance.Raise(notEvt);
		}
		
		void SwitchToBase()
		{
			MenuFlow = enMenuFlow.Base;
			SwitchState(true, true);
		}
		
		void SwitchToBaseFromSettings()
		{
			SwitchPanelEvent switchEvt = new SwitchPanelEvent();
			switchEvt.ID = GaragePanelIndex;
			
			EventSystem.Instance.Raise(switchEvt);
			
			// The events are raised first and MenuFlow is reset last, so the next back press from
			// the garage asks to quit.
			SwitchToBase();
		}
		
		void SwitchToBaseFromCheckingCar()
		{
			CustomActionEvent actionEvt = new CustomActionEvent();
			actionEvt.ID = CheckingCarIndex;
			
			EventSystem.Instance.Raise(actionEvt);
			
			SwitchToBase();
		}
		
		void SwitchToBaseFromStore()
		{
			SwitchPanelEvent switchEvt = new SwitchPanelEvent();
			switchEvt.ID = GaragePanelIndex;
			
			EventSystem.Instance.Raise(switchEvt);
			
			CustomActionEvent actionEvt = new CustomActionEvent();
			// This is the same bottom-bar request that SwitchToBaseFromUpgrades sends: AnimateBar
			// shows the bar named BottomBar and hides the others.
			actionEvt.ID = 1;
			
			MetaData meta = new MetaData();
			meta.StringType = AnimateBar.BottomBarName;
			
			actionEvt.Parameters = new MetaData[]{ meta };
			
			EventSystem.Instance.Raise(actionEvt);
			
			SwitchToBase();
		}
		
		void SwitchToBaseFromLevelSelect()
		{
			SwitchPanelEvent switchEvt = new SwitchPanelEvent();
			switchEvt.ID = GaragePanelIndex;
			
			EventSystem.Instance.Raise(switchEvt);
			
			SwitchToBase();
		}
		
		void SwitchToBaseFromCarColor()
		{
			CustomActionEvent evt = new CustomActionEvent();
			evt.ID = ColorChooseIndex;
			
			MetaData meta = new MetaData();
			meta.BoolType = false;
			
			evt.Parameters = new MetaData[]{ meta };
			
			EventSystem.Instance.Raise(evt);
			
			SwitchToBase();
		}
		
		void SwitchToBaseFromUpgrades()
		{
			CustomActionEvent evt = new CustomActionEvent();
			evt.ID = 1;
			
			MetaData meta = new MetaData();
			meta.StringType = AnimateBar.BottomBarName;
			
			evt.Parameters = new MetaData[]{ meta };
			
			EventSystem.Instance.Raise(evt);
			
			SwitchToBase();
		}
		
		void SwitchState(bool state, bool baseflow)
		{
			// When both flags are true, the back image is hidden and the leave-app image shown.
			// When baseflow is false, the back image is shown and leave-app is hidden.
			BackButtonBtn.interactable = state;
			BackButtonImage.SetActive(state);
			
			LeaveAppImage.SetActive(baseflow);
			
			if(state && baseflow)
				BackButtonImage.SetActive(false);
		}

		/// <summary>
		/// AnimateBar calls this after setting Upgrades, which refreshes the icons for the new
		/// flow.
		/// </summary>
		public static void Check()
		{
			if(MenuFlow == enMenuFlow.Base)
			{
				instance.SwitchState(true, true);
				return;
			}else
			{
				instance.SwitchState(true, false);
			}
		}
	}
}
