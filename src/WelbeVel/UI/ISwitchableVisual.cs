namespace WelbeVel.UI
{
	/// <summary>
	/// Something that can be shown and hidden.
	/// </summary>
	public interface ISwitchableVisual
	{
		bool IsVisable { get; set; }
		void Show();
		void Hide();
	}
}
