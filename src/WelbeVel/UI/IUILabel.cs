namespace WelbeVel.UI
{
	/// <summary>
	/// Element that holds a text value.
	/// </summary>
	public interface IUILabel
	{
		string LabelValue { get; set; }
	}
}
