/*
 * Plays background music from one object that persists across scene loads; any later copy destroys
 * its own GameObject in Awake. The on/off choice is stored in PlayerPrefs under "MusicState".
 * SwitchMusicState flips it by changing the volume, and PlaySong starts playback only while music
 * is on.
 */
using UnityEngine;

namespace VELVADOR.NFS
{
	public class CarAudio : MonoBehaviour 
	{
		private static CarAudio instance;

		private bool isEnabled;

		private AudioSource audio;
		public bool LoopSong = true;
		public float Volume = 0.6f;

		public bool MusicState
        {
			get
            {
				// A missing key reads as 0, so music starts off until the player switches it on.
				return PlayerPrefs.GetInt("MusicState", 0) == 1 ? true : false;
			}
			set
            {
				PlayerPrefs.SetInt("MusicState", value ? 1 : 0);
			}
		}

		void Awake()
		{
			if (instance == null)
			{
				instance = this;
				DontDestroyOnLoad(this);
			}
			else Destroy(gameObject);
			
			if (audio == null)
			{
				audio = gameObject.GetComponent<AudioSource>();
				
				if (audio == null)
				{
					audio = gameObject.AddComponent<AudioSource>();
				}
			}

			// The source keeps playing through AudioListener.pause and ignores
			// AudioListener.volume, so the music has its own volume control.
			audio.ignoreListenerPause = true;
			audio.ignoreListenerVolume = true;
		}

		void Start()
		{
			// The loop setting applies whether music starts on or off.
			SetupAudioSource();

			if (!MusicState)
			{
				isEnabled = false;
				// OnEnable runs before Start and has already set Volume, so this step mutes the
				// music again when the stored state is off.
				audio.volume = 0f;
				return;
			}
			
			isEnabled = true;
		}

		void SetupAudioSource()
		{
			if (audio == null) return;
			audio.loop = LoopSong;
		}

		void OnEnable()
		{
			if (audio == null) return;
			audio.volume = Volume;
		}

		public void SwitchMusicState()
		{
			Debug.Log("SwitchMusic: " + isEnabled);

			isEnabled = !isEnabled;
			// Switching on only raises the volume; it does not call Play, so nothing is heard
			// until PlaySong has been called while music is on.
			audio.volume = isEnabled ? Volume : 0f;
			MusicState = isEnabled;

			Debug.Log("Audio Volume: " + audio.volume);
		}

		public void PlaySong()
		{
            // When music is off, playback is not started at all, rather than starting muted.
            if (isEnabled)
                audio.Play();
		}

		public static CarAudio GetInstance()
		{
			return instance;
		}
	}
}
