namespace WelbeVel.Animations
{
	/// <summary>
	/// Direction of the last fade an AlphaAnimation started.
	/// </summary>
	public enum AnimationType
	{
		AnimateIn,
		AnimateOut
	}
}
