namespace WelbeVel.Utility
{
	/// <summary>
	/// Key-value store that features keep their saved state in.
	/// </summary>
	public interface ILoadSave
	{
		int GetInt(string key, int defaultValue);
		string GetString(string key, string defaultValue);
		void SetInt(string key, int value);
		void SetString(string key, string value);
	}
}
