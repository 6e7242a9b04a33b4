/*
 * Draws a two-player split-screen race HUD with Unity's immediate-mode GUI. Start caches the
 * Race_Manager on the same object and its racer list. Update binds each player's Racer_Detail once
 * the manager has both players, rebuilds every window rectangle from the current screen size, and
 * advances the image-countdown hide timer. OnGUI draws, on repaint events only, each window whose
 * show flag is set. Callers set those flags and the countdown value through the IRGKUI members and
 * RaceFinished. The image-countdown hide and the GO window hide both tick on the one
 * countdown_internal_timer field.
 */
using UnityEngine;
using System.Collections.Generic;

using RacingGameKit;
using RacingGameKit.Interfaces;

//--------------------------------------------------------------------
//----------- RACE USER INTERFACE (SPLIT SCREEN)

//DESCRIPTION: An example UI for a split screen racing game (2player).
//The Race_Manager will automaticvally detect this script is on the game object and assign to 'GameUI'
//--------------------------------------------------------------------

[RequireComponent(typeof(Race_Manager))]
[AddComponentMenu("Racing Game Kit/UI/Race UI - Split Screen")]
public class RaceUI_SplitScreen : MonoBehaviour, IRGKUI
{
		#region Public Variables
		/// <summary>
		/// Character (1) makes ShowCountdownWindow drive the text countdown; Images (2) makes it
		/// drive the three-lamp texture window.
		/// </summary>
		public enum enumCoundownStyle { Character=1, Images=2 };
		public enumCoundownStyle CountdownWindowStyle = enumCoundownStyle.Character;
		public Texture2D StartRedTexture;
		public Texture2D StartGreenTexture;
		public Texture2D StartYellowTexture;
		public Texture2D StartBlankTexture;
		public bool _ShowPlacementWindow = true;
		public bool _ShowTimeWindow = true;
		/// <summary>
		/// The number of timer ticks the image countdown stays up after a hide is requested.
		/// processHideTimers counts this field down in place.
		/// </summary>
		public int ImageCountdownDelay = 1;
		/// <summary>
		/// The number of timer ticks the GO window stays up after the character countdown reaches
		/// 0. CountDownForGoWindow counts this field down in place.
		/// </summary>
		public int GoHideWindowDelay = 1;
		public Texture2D WrongWayTexture;
		
		#endregion
		
		#region Private Variables
		
		//SCREEN
		private float iScreenWidth;
		private float iScreenHeight;
		
		//PLACEMENT GUI
		private Rect windowPlacementP1;
		private Rect windowPlacementP2;
		
		//TIME GUI
		private Rect windowTimeP1;
		private Rect windowTimeP2;
		
		//COUNTDOWN GUI (Character)
		private Rect windowCountdownCharacter;
		public bool _ShowCharacterCountdown;
		
		//COUNTDown GUI (Image)
		private Rect windowCountdownImage;
		public bool _ShowImageCountdown;
		/// <summary>
		/// Set when ShowCountdownWindow is set to false in Images style. While it is set,
		/// processHideTimers keeps the image window shown until ImageCountdownDelay is used up.
		/// </summary>
		private bool  StartHideTimerForImageCoutdown;
		
		//RESULTS GUI
		private Rect windowResults;
		public bool _ShowResults;
		
		//CHECKPOINT GUI
		private Rect windowCheckPointTimer;
		public bool _ShowCheckPointTimer;
		
		//WRONGWAY GUI
		private Rect windowWrongP1;
		private Rect windowWrongP2;
		public bool _ShowWrongWay;
		
		//GO GUI
		private Rect windowGo;
		public bool _ShowGoWindow;
		
		//REFERENCES
		private Race_Manager _RaceManager;
		private List<Racer_Detail> RacerList;
		
		//COUNTDOWN
		private float currentCount;
		/// <summary>
		/// Seconds left in the current tick, starting at 1. Both processHideTimers and
		/// CountDownForGoWindow subtract from it and reset it.
		/// </summary>
		private float countdown_internal_timer=1;
		
		//CREATE A REFERENCE TO YOUR UNITY GUI SKIN HERE IF WANT TO USE THIS SCRIPTS OWN GUI CONTROLS
		public GUISkin UISkin;
		
		//PLAYERS
		private Racer_Detail Player1;
		private Racer_Detail Player2;
		/// <summary>
		/// Becomes true once both manager players are non-null, even if a Racer_Register was
		/// missing, so the lookup runs only once.
		/// </summary>
		private bool racersFound = false;
		/// <summary>
		/// Set by RenderCountdownWindow when the count shows "0"; while it is true, each repaint
		/// runs CountDownForGoWindow.
		/// </summary>
		private bool isGoShowing = false;
		
		#endregion
		
		#region Unity Functions
		
		
		// Use this for initialization
		void Start ()
		{
				//SCREEN
				iScreenWidth = Screen.width;
				iScreenHeight = Screen.height;			
				
				// RequireComponent guarantees a Race_Manager on this object. RacerList is read
				// each repaint by the results window.
				_RaceManager = GetComponent(typeof(Race_Manager)) as Race_Manager;
				RacerList = _RaceManager.RegisteredRacers;
		}
		
		// Update is called once per frame
		void Update ()
		{
				//SETUP PLAYERS
				if(!racersFound){				
						// Until both players are assigned, Player1 and Player2 stay null and OnGUI
						// skips their windows. A player without a Racer_Register keeps a null
						// detail.
						if(_RaceManager.Player1!=null && _RaceManager.Player2!=null){
							
							Racer_Register regPlayer1 = _RaceManager.Player1.gameObject.GetComponent(typeof(Racer_Register)) as Racer_Register;
							if(regPlayer1!=null){
								Player1 = regPlayer1.RacerDetail;
							}
							
							Racer_Register regPlayer2 = _RaceManager.Player2.gameObject.GetComponent(typeof(Racer_Register)) as Racer_Register;
							if(regPlayer2!=null){
								Player2 = regPlayer2.RacerDetail;
							}
								
							racersFound=true;
						}
				}
			
				// Rebuilt every frame so the layout follows resolution changes; this also replaces
				// whatever rectangle GUI.Window returned. P2 windows sit half a screen lower, so
				// at 1920x1080 P2's placement window is at (1720, 560).
				iScreenWidth = Screen.width;
				iScreenHeight = Screen.height;
				
				//P1
				windowPlacementP1 = new Rect(0+iScreenWidth-200,20, 300, 300);
				windowTimeP1 = new Rect(10, 20, 350, 215);
				
				//P2
				windowPlacementP2 = new Rect(0+iScreenWidth-200,0+(iScreenHeight/2)+20, 300, 300);
				windowTimeP2 = new Rect(10, 0+(iScreenHeight/2)+20, 350, 215);
				
				//MIDDLE
				windowCountdownCharacter = new Rect(0+iScreenWidth/2-300,0+iScreenHeight/2-100, 600, 200);
				windowCountdownImage = new Rect(0+iScreenWidth/2-150,0+iScreenHeight/2-50, 300, 150);
				windowGo = new Rect(0+iScreenWidth/2-300,0+iScreenHeight/2-100, 600, 200);
				windowResults = new Rect(0+iScreenWidth/2-200,0+iScreenHeight/2-125, 400, 250);
				windowCheckPointTimer = new Rect(0+iScreenWidth/2-150,20, 300, 215);
				
				//WRONGWAY
				windowWrongP1 = new Rect(0+iScreenWidth/2-20,0+iScreenHeight/4-100, 100, 100);
				windowWrongP2 = new Rect(0+iScreenWidth/2-20,0+(iScreenHeight/4)*3-100, 100, 100);
				
				processHideTimers();
		}
		
		/// <summary>
		/// Each frame takes deltaTime off the timer. When the timer falls below 0.1, one delay unit
		/// is used and the timer resets to 1, so a unit lasts about 0.9 s. With a delay of 1, the
		/// window stays about 0.9 s, then the next frame hides it and clears the flag.
		/// </summary>
		private void processHideTimers(){
				
				if(StartHideTimerForImageCoutdown){
						countdown_internal_timer-=Time.deltaTime;
						if(ImageCountdownDelay>0){				
								if(countdown_internal_timer<0.1f){
										ImageCountdownDelay--;				
										countdown_internal_timer=1;
								}
								
								_ShowImageCountdown=true;
						}
						else{
								_ShowImageCountdown=false;
								StartHideTimerForImageCoutdown=false;
						}
				}
		
		}
		
		void OnGUI (){
				// Drawing only on Repaint means one pass per frame rather than one per layout or
				// input event, so the GO timer also advances once per repaint.
				if(Event.current.type.Equals(EventType.Repaint)){
					
						if(isGoShowing){
								CountDownForGoWindow();
						}

						// A custom skin must define every named style used below, such as
						// "PlacementWindowStyle" and "CountDownText".
						if(UISkin!=null){ GUI.skin = UISkin; }
						
						if(_ShowPlacementWindow){
							//P1 & P2
							if(Player1!=null) windowPlacementP1 = GUI.Window(800, windowPlacementP1, RenderPlacementWindowP1, string.Empty, "PlacementWindowStyle");
							if(Player2!=null) windowPlacementP2 = GUI.Window(801, windowPlacementP2, RenderPlacementWindowP2, string.Empty, "PlacementWindowStyle");
						}
						
						if(_ShowTimeWindow){
							//P1 & P2
							if(Player1!=null) windowTimeP1 = GUI.Window(850, windowTimeP1, RenderLapWindowP1, string.Empty, "LapWindowStyle");
							if(Player2!=null) windowTimeP2 = GUI.Window(851, windowTimeP2, RenderLapWindowP2, string.Empty, "LapWindowStyle");
						}						
						
						if(_ShowCharacterCountdown){
								windowCountdownCharacter = GUI.Window(999, windowCountdownCharacter, RenderCountdownWindow, string.Empty, "CountDownWindowStyle");
						}
						
						if(_ShowImageCountdown){
								windowCountdownImage = GUI.Window(999, windowCountdownImage, RenderCountDownWindowImages, string.Empty, "TransparentWindow");
						}
						
						//GO!
						if(_ShowGoWindow){
								windowGo = GUI.Window(999, windowGo, RenderGoWindow, string.Empty, "CountDownWindowStyle");
						}
						
						if(_ShowResults){
								windowResults = GUI.Window(4, windowResults, RenderResultsWindow, "RACE RESULTS", "ResultsWindowStyle");
						}
						
						if(_ShowCheckPointTimer){
								windowCheckPointTimer = GUI.Window(5, windowCheckPointTimer, RenderCheckPointTimer, string.Empty, "LapWindowStyle");
						}

						// A player's wrong-way icon needs both the global flag and that racer's
						// own RacerWrongWay.
						if(_ShowWrongWay && Player1!=null && Player1.RacerWrongWay){
								windowWrongP1 = GUI.Window(900, windowWrongP1, RenderWrongWayWindowP1, string.Empty, "TransparentWindow");
						}

						if(_ShowWrongWay && Player2!=null && Player2.RacerWrongWay){
								windowWrongP2 = GUI.Window(901, windowWrongP2, RenderWrongWayWindowP2, string.Empty, "TransparentWindow");
						}
				}
		}
		#endregion
		
		#region Interface Members
		
		public float CurrentCount{
				get{return currentCount;}
				set{currentCount=value;}
		}

		/// <summary>
		/// The getter always reports the character flag, whatever the style. In Images style, true
		/// shows the window at once, while false only starts the hide timer, so the window lingers
		/// for ImageCountdownDelay ticks.
		/// </summary>
		public bool ShowCountdownWindow
		{
				get
				{
						return _ShowCharacterCountdown;
				}
				set
				{
						if(CountdownWindowStyle == enumCoundownStyle.Character){
								_ShowCharacterCountdown = value;
						}
						else{
								if(value){						
										_ShowImageCountdown = value;
								}
								else{
										StartHideTimerForImageCoutdown=true;
								}
						}						
				}
		}
		
		public bool ShowPlacementWIndow
		{
				get
				{
						return _ShowPlacementWindow;
				}
				set
				{
						_ShowPlacementWindow = value;						
				}
		}
		
		public bool ShowTimeWindow
		{
				get
				{
						return _ShowTimeWindow;
				}
				set
				{
						_ShowTimeWindow = value;						
				}
		}
		
		public bool ShowCheckPointWindow
		{
				get
				{
						return _ShowCheckPointTimer;
				}
				set
				{
						_ShowCheckPointTimer = value;						
				}
		}

		public bool ShowWrongWayWindow
		{
				get
				{
						return _ShowWrongWay;
				}
				set
				{
						_ShowWrongWay = value;						
				}
		}
		
		/// <summary>
		/// Hides the placement, time and checkpoint windows and shows the results window in their
		/// place.
		/// </summary>
		public void ShowResultsWindow(){
				
				//HIDE PLACEMENT, TIME & CHECKPOINT
				_ShowPlacementWindow = false;				
				_ShowTimeWindow = false;
				_ShowPlacementWindow = false;
				_ShowResults = true;
				_ShowCheckPointTimer = false;
		}
		
		
		#endregion
		
		
		#region GUI Renders
		
		//-COUNTDOWN 'CHARACTER' WINDOW RENDER FUNCTION
		private void RenderCountdownWindow(int windowID){
				
				// With TimerCountdownFrom at 3, successive counts show "Ready!", "2", "1". At "0"
				// the label still draws this pass, then the window is hidden and the GO window
				// takes over.
				string countText = currentCount.ToString();
				
				if(currentCount==_RaceManager.TimerCountdownFrom){
						countText = "Ready!";
				}
				else if(countText =="0"){
						_ShowCharacterCountdown = false;
						isGoShowing = true;
				}				

				GUI.Label(new Rect(0+windowCountdownCharacter.width/2-20, 70, 35, 20), countText, "CountDownText");				
		}	
		
		//COUNTDOWN 'IMAGES' WINDOW RENDER FUNCTION
		private void RenderCountDownWindowImages(int WindowID){				
        // All four textures are needed; otherwise a text label is shown. The red lamp is always
        // lit, yellow at a count of 1 or less, and green at exactly 0. A count of 2 gives
        // red-blank-blank, and 0 gives red-yellow-green.
        if(StartBlankTexture!=null &&  StartRedTexture!=null && StartYellowTexture!=null &&StartGreenTexture!=null)
        {
            GUI.DrawTexture(new Rect(0, 0, 100, 100), StartRedTexture);

            if (currentCount <= 1)
            {
                GUI.DrawTexture(new Rect(0 + 100, 0, 100, 100), StartYellowTexture);
            }
            else
            {
                GUI.DrawTexture(new Rect(0 + 100, 0, 100, 100), StartBlankTexture);
            }

            if (currentCount == 0)
            {
                GUI.DrawTexture(new Rect(0 + 200, 0, 100, 100), StartGreenTexture);
            }
            else
            {
                GUI.DrawTexture(new Rect(0 + 200, 0, 100, 100), StartBlankTexture);
            }
        }
        else
        {
            //MISSING TEXTURE
            GUI.Label(new Rect(0 + windowCountdownCharacter.width / 2 - 20, 70, 35, 20), "MISSING TEXTURE!", "CountDownText");		
        }
		}
		
		//GO WINDOW RENDER FUNCTION
		private void RenderGoWindow(int windowID){				
				// The label is centred with the character window's width, which matches the GO
				// window's 600.
				GUI.Label(new Rect(0+windowCountdownCharacter.width/2-20, 70, 35, 20), "GO!", "CountDownText");	
		}

		/// <summary>
		/// Uses the same tick scheme as processHideTimers. The first repaint after isGoShowing sets
		/// _ShowGoWindow, and it clears after GoHideWindowDelay ticks of about 0.9 s each.
		/// </summary>
		private void CountDownForGoWindow(){
				if(isGoShowing){
						countdown_internal_timer-=Time.deltaTime;
						if(GoHideWindowDelay>0){				
								if(countdown_internal_timer<0.1f){ GoHideWindowDelay--; countdown_internal_timer=1;}									
								_ShowGoWindow=true;
						}
						else{ _ShowGoWindow=false; isGoShowing=false; }
				}
		}
			
		
		/// <summary>
		/// OnGUI calls this only when Player1 is non-null. After the finish, the current lap shows
		/// 00:00:00, because FormatTime returns its default for 0.
		/// </summary>
		private void RenderLapWindowP1(int windowID){
				GUI.Label(new Rect(5, 0, 90, 20), "Player 1", "PL_LapLabel_Gray");
				GUI.Label(new Rect(5, 15, 90, 20), "LAP", "PL_LapLabel_Gray");
				GUI.Label(new Rect(100, 10, 70, 20), Player1.RacerLap.ToString()+"/"+_RaceManager.RaceLaps.ToString(),"PL_LapLabelBig_White");
				
				GUI.Label(new Rect(5, 55, 90, 20), "CURRENT", "PL_LapLabel_Gray");
				if(!Player1.RacerFinished)
						GUI.Label(new Rect(100, 50, 70, 20), FormatTime(Player1.RacerCurrentLapTime, true, 2),"PL_LapLabelBig_White");
				else
						GUI.Label(new Rect(100, 50, 70, 20), FormatTime(0, true, 2),"PL_LapLabelBig_White");
				
				GUI.Label(new Rect(5, 95, 90, 20), "LAST", "PL_LapLabel_Gray");
				GUI.Label(new Rect(100, 90, 70, 20), FormatTime(Player1.RacerLastTime, true, 2),"PL_LapLabelBig_White");
				
				GUI.Label(new Rect(5, 135, 90, 20), "BEST", "PL_LapLabel_Gray");
				GUI.Label(new Rect(100, 130, 70, 20), FormatTime(Player1.RacerBestTime, true, 2),"PL_LapLabelBig_White");
		}

		/// <summary>
		/// Same layout as the P1 lap window, fed from Player2.
		/// </summary>
		private void RenderLapWindowP2(int windowID){
				GUI.Label(new Rect(5, 0, 90, 20), "Player 2", "PL_LapLabel_Gray");
				GUI.Label(new Rect(5, 15, 90, 20), "LAP", "PL_LapLabel_Gray");
				GUI.Label(new Rect(100, 10, 70, 20), Player2.RacerLap.ToString()+"/"+_RaceManager.RaceLaps.ToString(),"PL_LapLabelBig_White");
				
				GUI.Label(new Rect(5, 55, 90, 20), "CURRENT", "PL_LapLabel_Gray");
				if(!Player2.RacerFinished)
						GUI.Label(new Rect(100, 50, 70, 20), FormatTime(Player2.RacerCurrentLapTime, true, 2),"PL_LapLabelBig_White");
				else
						GUI.Label(new Rect(100, 50, 70, 20), FormatTime(0, true, 2),"PL_LapLabelBig_White");
				
				GUI.Label(new Rect(5, 95, 90, 20), "LAST", "PL_LapLabel_Gray");
				GUI.Label(new Rect(100, 90, 70, 20), FormatTime(Player2.RacerLastTime, true, 2),"PL_LapLabelBig_White");
				
				GUI.Label(new Rect(5, 135, 90, 20), "BEST", "PL_LapLabel_Gray");
				GUI.Label(new Rect(100, 130, 70, 20), FormatTime(Player2.RacerBestTime, true, 2),"PL_LapLabelBig_White");
		}
		
		private void RenderPlacementWindowP1(int windowID){
				
				//PLACEMENT IN RACE - P1
				GUI.Label(new Rect(5, 15, 90, 20), "POS", "PL_LapLabel_Gray");
				// Shows the standing over the count of registered racers, for example "2/6".
				GUI.Label(new Rect(100, 10, 70, 20), Player1.RacerStanding.ToString()+"/"+_RaceManager.RegisteredRacers.Count,"PL_LapLabelBig_White");
		}
		
		private void RenderPlacementWindowP2(int windowID){
				
				//PLACEMENT IN RACE - P2
				GUI.Label(new Rect(5, 15, 90, 20), "POS", "PL_LapLabel_Gray");
				GUI.Label(new Rect(100, 10, 70, 20), Player2.RacerStanding.ToString()+"/"+_RaceManager.RegisteredRacers.Count,"PL_LapLabelBig_White");		
		}
		
		/// <summary>
		/// One entry per racer in standing order, two rows each: a time or status line, then
		/// the lap times.
		/// </summary>
		private void RenderResultsWindow(int windowID){			
				// Each racer takes 40 px in two 20 px rows starting at y 60, so the third racer's
				// rows fall at y 140 and y 160.
				float nameYpos = 60;
				for(int i=0;i<RacerList.Count;i++){				
						// RacerFinished is checked before RacerDestroyed. A racer that is neither
						// shows its distance, clamped at 0, in whole metres.
						float RemainingDistance = RacerList[i].RacerDistance;
						if(RemainingDistance<0){ RemainingDistance=0; }
						
						if( RacerList[i].RacerFinished==true){							
							GUI.Label(new Rect(10, nameYpos, 55, 20), FormatTime(RacerList[i].RacerTotalTime,true,2), "PL_Time_White");
						}
						else if(RacerList[i].RacerDestroyed){
							GUI.Label(new Rect(10, nameYpos, 55, 20), "DNF", "PL_Time_White");
						}
						else{
							GUI.Label(new Rect(10, nameYpos, 55, 20), string.Format("{0:0}m",RemainingDistance), "PL_Time_White");
						}			
						
						// The rank shown is the list index plus one; the race manager keeps the list
						// in RacerStanding order.
						GUI.Label(new Rect(65, nameYpos, 20, 20), (i+1).ToString()+".", "PL_Time_White");
						GUI.Label(new Rect(90, nameYpos, 150, 20), RacerList[i].RacerName.ToString(), "PL_Label_White");
						
						//LAP TIMES
						string strLapTimes = string.Empty;
						// Every lap time gets one fraction digit and a trailing " - ", for example
						// "[01:02:3 - 00:59:8 - ]".
						foreach(float LapTime in RacerList[i].RacerLapTimes){
								strLapTimes = strLapTimes+FormatTime(LapTime,true,1)+" - ";
						}
						
						nameYpos+=20;
						GUI.Label(new Rect(90, nameYpos, 450, 20), "["+strLapTimes+"]", "PL_Label_White");
						nameYpos+=20;
				}
		}
		
		private void RenderCheckPointTimer(int windowID){
				GUI.Label(new Rect(85, 30, 335, 20), "Next Checkpoint", "PL_Label_White");
				// The time to the next checkpoint is shown with one fraction digit.
				GUI.Label(new Rect(0, 60, 335, 20), FormatTime(_RaceManager.TimeNextCheckPoint,true,1), "CountDownText");		
		}
		
		private void RenderWrongWayWindowP1(int windowID){
				if(WrongWayTexture!=null){
						// Centres the 75 px icon in the 100 px window: 50 − 37.5 = 12.5.
						GUI.DrawTexture(new Rect((0+windowWrongP1.width/2)-37.5f, 0, 75, 75), WrongWayTexture);	
				}
				else{
						GUI.Label(new Rect(0, 0, 75, 75), "Wrong Way!", "PL_Label_White");		
				}	
		}	

		private void RenderWrongWayWindowP2(int windowID){
				if(WrongWayTexture!=null){
						GUI.DrawTexture(new Rect((0+windowWrongP2.width/2)-37.5f, 0, 75, 75), WrongWayTexture);	
				}
				else{
						GUI.Label(new Rect(0, 0, 75, 75), "Wrong Way!", "PL_Label_White");		
				}
		}
		#endregion
		
		
		#region Use to fire any custom UI events through the interface
		/// <summary>
		/// RaceType is not read; every call shows the results window.
		/// </summary>
		public void RaceFinished(string RaceType){
				ShowResultsWindow();
		}
		
		public void PlayerCheckPointPassed(CheckPointItem PassedCheckPointItem){
				
		}
		
		#endregion
		
		
		#region Local Functions
		
		// - FORMAT TIME TO MM:SS:MS FUNCTION
		public string	FormatTime(float TimeValue, bool ShowFraction, float FractionDecimals){

				// Zero or negative input returns "00:00:00" whatever the flags. Minutes comes from
				// TimeSpan.Minutes, so whole hours drop out: 3700 s gives 01:40. The fraction is
				// hundredths, so 75.456 gives 45.6, printed as "01:15:46". Any FractionDecimals
				// other than 2 prints floor(45.6/10), giving "01:15:4".
				string sFormat = "00:00:00";
	
				if(TimeValue > 0)
				{
						System.TimeSpan t 	= System.TimeSpan.FromSeconds( TimeValue );
						float Minutes 		= t.Minutes;
						float Seconds 		= t.Seconds;
						float FractionSecs 	= (TimeValue*100) % 100;

						if(ShowFraction){
								if(FractionDecimals==2){ sFormat = string.Format("{0:00}:{1:00}:{2:00}",Minutes, Seconds, FractionSecs); }
								else{ sFormat = string.Format("{0:00}:{1:00}:{2:0}",Minutes, Seconds, Mathf.Floor(FractionSecs/10)); }
						}
					else
						sFormat = string.Format("{0:00}:{1:00}", Minutes, Seconds);
				}

		return sFormat;
		}
		#endregion
}
