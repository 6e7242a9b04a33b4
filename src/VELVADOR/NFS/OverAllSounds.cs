/*
 * Keeps the sound on/off setting and a first-run flag in PlayerPrefs and applies the sound setting
 * by pausing or resuming the AudioListener. On the first run, sound is switched on by default.
 */
namespace VELVADOR.NFS
{
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class OverAllSounds : MonoBehaviour
    {
        private float lastVolume = 0f;

        private const string MUSIC_STATE_PREFIX = "MusicStatePrefix";
        private const string SOUND_STATE_PREFIX = "SoundStatePrefix";
        private const string NEW_GAME_PREFIX = "NewGamePrefix";

        public bool MusicState
        {
            // A stored 1 means true; a missing key reads as 0, which is false.
            get { return (PlayerPrefs.GetInt(MUSIC_STATE_PREFIX, 0) == 1) ? true : false; }
            set { PlayerPrefs.SetInt(MUSIC_STATE_PREFIX, (value) ? 1 : 0); }
        }

        public bool SoundState
        {
            get { return (PlayerPrefs.GetInt(SOUND_STATE_PREFIX, 0) == 1) ? true : false; }
            set { PlayerPrefs.SetInt(SOUND_STATE_PREFIX, (value) ? 1 : 0); }
        }

        public bool NewGame
        {
            get { return (PlayerPrefs.GetInt(NEW_GAME_PREFIX, 0) == 1) ? true : false; }
            set { PlayerPrefs.SetInt(NEW_GAME_PREFIX, (value) ? 1 : 0); }
        }

        private void Awake()
        {
            // NewGame is false only before its first save, so the sound default is written once.
            if (!NewGame)
            {
                SoundState = true;
                NewGame = true;
            }

            AudioListener.pause = !SoundState;
            lastVolume = AudioListener.volume;
        }
        /// <summary>
        /// The new state is saved and applied at once.
        /// </summary>
        public void SwitchSoundState()
        {
            SoundState = !SoundState;
            AudioListener.pause = !SoundState;
        }

        private void LateUpdate()
        {
        }

        private void TurnVolumeOff()
        {
            // Only acts when the listener volume differs from the value read in Awake.
            if (lastVolume != AudioListener.volume)
            {
                AudioListener.volume = 0f;
            }
        }

        private void TurnVolumeOn()
        {
            if (lastVolume != AudioListener.volume)
            {
                AudioListener.volume = 1f;
            }
        }
    }
}
