/*
 * Counts counter up to totalTime in a coroutine, updating an optional Slider and Image, then
 * raises the static OnTimerReady and clears its state. Progress survives disabling. OnDisable
 * saves counter and totalTime to PlayerPrefs under keys suffixed with UNIQUE_ID, and OnEnable
 * loads them and resumes if a nonzero counter was saved.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace VELVADOR.NFS
{
	public class Timer : MonoBehaviour
	{
		public delegate void TimerReady();
		public static event TimerReady OnTimerReady;

		bool isRunning;
		public float counter;
		public float totalTime;

		public int UNIQUE_ID;

		string counterPrefix = "CounterPrefix_";
		string totalTimePrefix = "TotalTimePrefix_";

		public bool Automatic;
		public float TotalTime_Automatic;

		public Slider TimerBar;
		public Image TimerImage;

		void Awake()
		{
			//append the unique id string
			counterPrefix = counterPrefix + UNIQUE_ID.ToString();
			totalTimePrefix = totalTimePrefix + UNIQUE_ID.ToString();
		}

		public void Start()
		{
			// Start runs after OnEnable, so a run restored by Load is not restarted with the
			// automatic time.
			if(Automatic && !isRunning)
			{
				SetTimer(TotalTime_Automatic);
				StartTimer();
			}
		}


		void OnEnable()
		{
			Load();

			if(isRunning)
				StartTimer();
		}

		void OnDisable()
		{
			Save();
		}

		void Load()
		{
			counter = PlayerPrefs.GetFloat(counterPrefix, 0);
			totalTime = PlayerPrefs.GetFloat(totalTimePrefix, 0);

			if(counter != 0)
				isRunning = true;

			SetTimer(totalTime);
		}

		void Save()
		{
			PlayerPrefs.SetFloat(counterPrefix, counter);
			PlayerPrefs.SetFloat(totalTimePrefix, totalTime);
		}

		IEnumerator DoTime()
		{
			while(counter < totalTime)
			{
				counter += Time.deltaTime;

				if(TimerBar != null)
					TimerBar.value = counter;

				if(TimerImage != null)
					TimerImage.fillAmount = Progress();

				//Debug
				Debug.Log("Progress: " + Progress());

				yield return null;
			}

			onTimerReady();
		}

		float Progress()
		{
			return counter/totalTime;
		}

		void onTimerReady()
		{
			// The last frame's deltaTime can push counter past totalTime, so it is clamped to
			// exactly totalTime before the event fires.
			counter = totalTime;

			if(TimerBar != null)
				TimerBar.value = totalTime;

			if(OnTimerReady != null)
				OnTimerReady();

			ResetTimer();

			Debug.Log("Timer Ready!");
		}

		public void ResetTimer()
		{
			isRunning = false;
			counter = 0;
			totalTime = 0;
			PlayerPrefs.DeleteKey(counterPrefix);
			PlayerPrefs.DeleteKey(totalTimePrefix);
		}

		public void StopTimer()
		{
			// Stopping the coroutine first matters. After the reset totalTime is 0, so a live
			// DoTime loop would exit and fire OnTimerReady.
			StopAllCoroutines();
			ResetTimer();
		}

		public void StartTimer()
		{
			StartCoroutine(DoTime());
		}

		public void SetTimer(float totalTime)
		{
			this.totalTime = totalTime;

			if(TimerBar != null)
			{
				TimerBar.minValue = 0;
				TimerBar.maxValue = totalTime;
			}
		}

		
	}
}
