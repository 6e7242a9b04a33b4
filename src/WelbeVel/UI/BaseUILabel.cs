/*
 * An event-driven UI element that also holds a text value, empty by default.
 */
using UnityEngine;
using WelbeVel.Events;

namespace WelbeVel.UI
{
	public class BaseUILabel : BaseEventHandler, IUILabel
	{
		private string labelValue = string.Empty;
		public string LabelValue { get{ return labelValue;} set{ labelValue = value;} }
	}
}
