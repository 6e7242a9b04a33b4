/*
 * A UI event whose only payload is a BasePanel reference.
 */
using UnityEngine;
using WelbeVel.UI;

namespace WelbeVel.Events
{
	public class SubscribePanelEvent : UIEvent {
		private BasePanel panel;
		
		public BasePanel Panel {
			get {
				return panel;
			}

			set {
				panel = value;
			}
		}
	}
}
