namespace WelbeVel.UI
{
	/// <summary>
	/// Direction of an up-down step.
	/// </summary>
	public enum UIUpDown
	{
		Increment,
		Decrement
	}
}
