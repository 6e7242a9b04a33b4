namespace WelbeVel.UI
{
	/// <summary>
	/// Integer selector over a range, moved by SelectionEvent.
	/// </summary>
	public interface ISelection
	{
		int SelectionID { get; set; }
		int Min { get; }
		int Max { get; }
		int CurrentValue { get; }
		void SetMin(int min);
		void SetMax(int max);
	}
}
