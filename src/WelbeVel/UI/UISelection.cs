namespace WelbeVel.UI
{
	/// <summary>
	/// Direction of a selection step.
	/// </summary>
	public enum UISelection
	{
		Next,
		Previous
	}
}
