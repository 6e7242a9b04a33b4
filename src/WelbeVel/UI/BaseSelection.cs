/*
 * Holds an integer selection index in the range min to max minus one and moves it when a matching
 * SelectionEvent arrives. After each move the OnUpdateSelection hook runs and a
 * SelectionValueEvent carries the new value, even if it did not change.
 */
using UnityEngine;
using WelbeVel.Events;

namespace WelbeVel.UI
{
	public class BaseSelection : BaseUIElement, ISelection
	{
		[SerializeField, HideInInspector] private int selectionID;
		[SerializeField, HideInInspector] private int min;
		[SerializeField, HideInInspector] private int max;
		[SerializeField] private int currentValue;
		[SerializeField] private bool loopable;


		public int SelectionID { get{ return selectionID;} set{ selectionID = value;} }

		public int Min { get{ return min;} }

		public int Max { get{ return max;} }

		public int CurrentValue { get{ return currentValue;} }

		public bool Loopable { get{ return loopable;} set{ loopable = value;} }

		public virtual void OnEnable()
		{
			EventSystem.Instance.AddListener<SelectionEvent> (OnSelectionEvent);
		}

		public virtual void OnDisable()
		{
			EventSystem.Instance.RemoveListener<SelectionEvent> (OnSelectionEvent);
		}

		void OnSelectionEvent(SelectionEvent evt)
		{
			// Logs every SelectionEvent, including ones meant for other selections.
			Debug.Log ("Event: " + evt.ID);
			if (CheckID (selectionID, evt.ID) == false) {
				return;
			}

			if (evt.Direction == UISelection.Next) {
				NextItem(evt.Steps, evt.GoToEnd);
			} else if (evt.Direction == UISelection.Previous) {
				PrevItem(evt.Steps, evt.GoToEnd);
			}
		}

		void NextItem(int steps, bool toEnd)
		{
			currentValue += steps;

			// GoToEnd wins over the step count. Past the end the index does not keep the
			// remainder: with min 0, max 5, value 3 and 3 steps it becomes 0 when loopable and 4
			// otherwise.
			if (toEnd) {
				currentValue = max - 1;
			} else if (currentValue >= max) {
				if (loopable) {
					currentValue = min;
				} else {
					currentValue = max - 1;
				}
			}

			OnUpdateSelection ();
			RaiseNewValueEvent ();
		}

		void PrevItem(int steps, bool toEnd)
		{
			currentValue -= steps;

			// With min 0, max 5, value 1 and 2 steps it becomes 4 when loopable and 0 otherwise.
			if (toEnd) {
				currentValue = min;
			} else if (currentValue < min) {
				if (loopable) {
					currentValue = max - 1;
				} else {
					currentValue = min;
				}
			}

			OnUpdateSelection ();
			RaiseNewValueEvent ();
		}

		protected virtual void RaiseNewValueEvent()
		{
			var evt = new SelectionValueEvent ();
			evt.ID = selectionID;
			evt.NewValue = currentValue;

			EventSystem.Instance.Raise (evt);
		}

		protected virtual void OnUpdateSelection()
		{

		}
		public void SetMin(int min)
		{
			this.min = min;
		}

		public void SetMax(int max)
		{
			this.max = max;
		}
	}
}
