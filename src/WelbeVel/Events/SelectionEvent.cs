/*
 * A UI action event describing a selection move: an integer step count, a go-to-end flag and a
 * UISelection direction.
 */
using UnityEngine;
using WelbeVel.UI;

namespace WelbeVel.Events
{
	public class SelectionEvent : UIActionEvent {
        private int steps;
		private bool goToEnd;
		private UISelection direction;

        public int Steps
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

		public UISelection Direction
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
	}
}
