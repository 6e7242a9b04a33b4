namespace WelbeVel.UI
{
	/// <summary>
	/// Something that can be switched on and off.
	/// </summary>
	public interface ISwitchableState
	{
		bool IsEnabled { get; set; }
		void SetState(bool state);
	}
}
