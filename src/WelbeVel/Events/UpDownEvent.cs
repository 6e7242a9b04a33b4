/*
 * A UI action event for up/down input: a UIUpDown direction, a step size and a go-to-end flag.
 */
using UnityEngine;
using WelbeVel.UI;

namespace WelbeVel.Events
{
	public class UpDownEvent : UIActionEvent {

		private UIUpDown direction;
		/// <summary>
		/// Unlike SelectionEvent's integer count, the step here is a float.
		/// </summary>
		private float steps;
		private bool goToEnd;

        public UpDownEvent()
		{

		}

		public UIUpDown Direction
		{
			get
			{
				return direction;
			}

			set
			{
				direction = value;
			}
		}

		public float Steps
		{
			get
			{
				return steps;
			}

			set
			{
				steps = value;
			}
		}

		public bool GoToEnd
		{
			get
			{
				return goToEnd;
			}

			set
			{
				goToEnd = value;
			}
		}
	}
}
