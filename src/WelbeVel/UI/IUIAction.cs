namespace WelbeVel.UI
{
	/// <summary>
	/// Element bound to one kind of bus event.
	/// </summary>
	public interface IUIAction
	{
		UIAction Action { get; set; }
	}
}
