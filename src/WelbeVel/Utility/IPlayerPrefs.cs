namespace WelbeVel.Utility
{
	/// <summary>
	/// Marks a store backed by Unity's PlayerPrefs.
	/// </summary>
	public interface IPlayerPrefs
	{
	}
}
