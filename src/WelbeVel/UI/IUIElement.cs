namespace WelbeVel.UI
{
	/// <summary>
	/// Marks a UI element that filters bus events by ID.
	/// </summary>
	public interface IUIElement
	{
	}
}
