namespace WelbeVel.UI
{
	/// <summary>
	/// Float stepper over a range, moved by UpDownEvent.
	/// </summary>
	public interface IUpDown
	{
		int UpDownID { get; set; }
		float Min { get; }
		float Max { get; }
		float CurrentValue { get; set; }
		void SetMin(float min);
		void SetMax(float max);
	}
}
