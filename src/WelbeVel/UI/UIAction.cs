namespace WelbeVel.UI
{
	/// <summary>
	/// Kind of bus event a button raises or a handler follows.
	/// </summary>
	public enum UIAction
	{
		None,
		CustomAction,
		Notification,
		Selection,
		SwitchPanel,
		ToggleState,
		UpDown
	}
}
