namespace WelbeVel.UI
{
	/// <summary>
	/// Button that turns a click into a bus event.
	/// </summary>
	public interface IUIButton
	{
		void onClick();
	}
}
