/*
 * One second after Start, collects all active AudioSources in the scene into AllAudio, including
 * any spawned during that second.
 */
using UnityEngine;

namespace VELVADOR.NFS
{
	public class SceneAudio : MonoBehaviour
	{
		public AudioSource[] AllAudio;
		
		
		void Start()
		{
			Invoke("Delayed", 1f);
		}
		
		void Delayed()
		{
			GetAllAudio();

		}
		
		void GetAllAudio()
		{
			AllAudio = GameObject.FindObjectsOfType<AudioSource>();
		}
	}
}
