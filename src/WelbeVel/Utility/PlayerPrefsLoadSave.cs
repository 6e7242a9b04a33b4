/*
 * ILoadSave over Unity's PlayerPrefs, where each method forwards to the matching PlayerPrefs call
 * with the same key and default. Set calls are written to disk by Save or when Unity quits
 * normally.
 */
using UnityEngine;
using WelbeVel.Utility;

namespace WelbeVel.Utility
{
	public class PlayerPrefsLoadSave : ILoadSave, IPlayerPrefs 
	{
		public bool HasKey(string key)
		{
			return PlayerPrefs.HasKey(key);
		}
		
		public int GetInt(string key, int defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue);
		}
		
		public string GetString(string key, string defaultValue)
		{
			return PlayerPrefs.GetString(key, defaultValue);
		}
		
		public float GetFloat(string key, float defaultValue)
		{
			return PlayerPrefs.GetFloat(key, defaultValue);
		}
		
		public void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}
		
		public void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}
		
		public void SetFloat(string key, float value)
		{
			PlayerPrefs.SetFloat(key, value);
		}
		
		public void ClearAll()
		{
			// Deletes every PlayerPrefs key, not only the keys used here.
			PlayerPrefs.DeleteAll();
		}
		
		public void Clear(string key)
		{
			PlayerPrefs.DeleteKey(key);
		}
		
		public void Save()
		{
			PlayerPrefs.Save();
		}
	}
}
