/*
 * ScriptableObject asset that keeps lists of ID names, one list for each kind of UI element. Setup
 * can be run from the asset's context menu and adds "Unknown" to each list that lacks it. Running
 * it again changes nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace WelbeVel.UI
{
	public class UISettings : ScriptableObject
	{
		/// <summary>
		/// Setup appends, so "Unknown" lands at this index only in a list that was empty
		/// beforehand.
		/// </summary>
		public const int UNKNOWN_ID_INDEX = 0;
		public const string UNKNOWN = "Unknown";
		public List<string> PanelID = new List<string>();
		public List<string> SelectionID = new List<string>();
		public List<string> UpDownID = new List<string>();
		public List<string> ToggleStateID = new List<string>();
		public List<string> CustomActionID = new List<string>();
		public List<string> NotificationID = new List<string>();
	
		[ContextMenu("Setup")]
		public void Setup()
		{
			if (!PanelID.Contains(UNKNOWN))
			{
				PanelID.Add(UNKNOWN);
			}
			if (!SelectionID.Contains(UNKNOWN))
			{
				SelectionID.Add(UNKNOWN);
			}

			if (!UpDownID.Contains(UNKNOWN))
			{
				UpDownID.Add(UNKNOWN);
			}

			if (!ToggleStateID.Contains(UNKNOWN))
			{
				ToggleStateID.Add(UNKNOWN);
			}

			if (!CustomActionID.Contains(UNKNOWN))
			{
				CustomActionID.Add(UNKNOWN);
			}

			if (!NotificationID.Contains(UNKNOWN))
			{
				NotificationID.Add(UNKNOWN);
			}
		}
	}
}
