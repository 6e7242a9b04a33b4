/*
 * A UI action event carrying notification content: an override flag, message strings, textures and
 * UnityActionWrapper entries. Each is a serialized field exposed through a plain property.
 */
using UnityEngine;
using WelbeVel.UI;
using WelbeVel.UI.Notifications;

namespace WelbeVel.Events
{
	public class NotificationEvent : UIActionEvent {		

		[SerializeField]
		private bool overrideValues;
		[SerializeField]
		private string[] messages;
		[SerializeField]
		private Texture2D[] textures;
		[SerializeField]
		private UnityActionWrapper[] wrappers;

		public bool OverrideValues
		{
			get
			{
				return overrideValues;
			}

			set
			{
				overrideValues = value;
			}
		}

		public string[] Messages
		{
			get
			{
				return messages;
			}

			set
			{
				// The array reference is stored as given, so a caller that later changes the array
				// also changes what this event holds.
				messages = value;
			}
		}

		public Texture2D[] Textures
		{
			get
			{
				return textures;
			}

			set
			{
				textures = value;
			}
		}

		public UnityActionWrapper[] Wrappers
		{
			get
			{
				return wrappers;
			}

			set
			{
				wrappers = value;
			}
		}
	}
}
