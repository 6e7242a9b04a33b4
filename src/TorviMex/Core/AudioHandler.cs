using UnityEngine;

namespace TorviMex.Core
{
	/// <summary>
	/// Reads the music on/off choice that CarAudio stores under "MusicState" (off when never set).
	/// </summary>
	public static class AudioHandler
	{
		private const string MUSIC_STATE_KEY = "MusicState";

		public static bool GetMusicVolumeState()
		{
			return PlayerPrefs.GetInt(MUSIC_STATE_KEY, 0) == 1;
		}
	}
}
