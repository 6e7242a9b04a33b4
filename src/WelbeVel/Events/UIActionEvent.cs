/*
 * A UI event with an integer ID and an array of MetaData parameters; it is the base of the action,
 * toggle, selection and value events here.
 */
using UnityEngine;
using WelbeVel.UI;

namespace WelbeVel.Events
{
	public class UIActionEvent : UIEvent {
		private int id;
		private MetaData[]  parameters;

        public UIActionEvent()
		{

		}

		public int ID {
			get {
				return id;
			}

			set {
				id = value;
			}
		}

		public MetaData[] Parameters {
			get {
				return parameters;
			}

			set {
				parameters = value;
			}
		}
	}
}
