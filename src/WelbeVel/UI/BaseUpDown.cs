/*
 * Holds a float value kept between min and max inclusive and changes it when a matching
 * UpDownEvent arrives. Each change runs the OnUpdateSelection hook and then raises an
 * UpDownValueEvent with the result; unlike selections, it clamps and never loops.
 */
using UnityEngine;
using WelbeVel.Events;

namespace WelbeVel.UI
{
	public class BaseUpDown : BaseUIElement, IUpDown
	{
		[SerializeField, HideInInspector] private int upDownID;
		[SerializeField, HideInInspector] private float min;
		[SerializeField, HideInInspector] private float max;
		[SerializeField, HideInInspector] private float currentValue;


		public int UpDownID { get{ return upDownID;} set{ upDownID = value;} }

		public float Min { get{ return min;} }

		public float Max { get{ return max;} }

		public float CurrentValue { get{ return currentValue;} set{ currentValue = value;} }

		public virtual void OnEnable()
		{
			EventSystem.Instance.AddListener<UpDownEvent> (onUpDownEvent);
		}

		public virtual void OnDisable()
		{
			EventSystem.Instance.RemoveListener<UpDownEvent> (onUpDownEvent);
		}

		void onUpDownEvent(UpDownEvent evt)
		{
			if (CheckID (upDownID, evt.ID) == false) {
				return;
			}

			if (evt.Direction == UIUpDown.Increment) {
				Increment(evt.Steps, evt.GoToEnd);
			} else if (evt.Direction == UIUpDown.Decrement) {
				Decrement(evt.Steps, evt.GoToEnd);
			}
		}

		void Increment(float steps, bool toEnd)
		{
			currentValue += steps;

			// GoToEnd jumps straight to max. With max 1, value 0.95 and step 0.1, the sum 1.05 is
			// clamped to 1.
			if (toEnd) {
				currentValue = max;
			} else if (currentValue >= max) {
				currentValue = max;
			}

			OnUpdateSelection ();
			RaiseNewValueEvent ();
		}

		void Decrement(float steps, bool toEnd)
		{
			currentValue -= steps;

			// Mirrors Increment: with min 0, value 0.05 and step 0.1, the result -0.05 is clamped
			// to 0.
			if (toEnd) {
				currentValue = min;
			} else if (currentValue <= min) {
				currentValue = min;
			}

			OnUpdateSelection ();
			RaiseNewValueEvent ();
		}

		protected virtual void RaiseNewValueEvent()
		{
			var evt = new UpDownValueEvent ();
			evt.ID = upDownID;
			evt.NewValue = currentValue;

			EventSystem.Instance.Raise (evt);
		}

		protected virtual void OnUpdateSelection()
		{

		}

		/// <summary>
		/// The bounds are only read on the next event, so setting them does not clamp the current
		/// value.
		/// </summary>
		public void SetMin(float min)
		{
			this.min = min;
		}

		public void SetMax(float max)
		{
			this.max = max;
		}
	}
}
