using UnityEngine;

namespace WelbeVel.Animations
{
	/// <summary>
	/// Fades a CanvasGroup's alpha in and out with LeanTween; subclasses react to each step and to
	/// the end of each fade.
	/// </summary>
	public class AlphaAnimation : MonoBehaviour
	{
		private const float AnimateTime = 0.5f;

		public CanvasGroup CanvasGroup;
		public AnimationType AnimationType;

		private GameObject target;

		/// <summary>
		/// The object the tweens run on.
		/// </summary>
		public void SetTarget(GameObject target)
		{
			this.target = target;
		}

		protected virtual void Start()
		{
			SetTarget(gameObject);
		}

		/// <summary>
		/// Fades from the current alpha to 1. Earlier fades are not cancelled.
		/// </summary>
		public virtual void Show()
		{
			LeanTween.value(target, CanvasGroup.alpha, 1f, AnimateTime).setOnUpdate(OnUpdateCallback).setOnComplete(OnCompleteIn);
		}

		/// <summary>
		/// Fades from the current alpha to 0.
		/// </summary>
		public virtual void Hide()
		{
			LeanTween.value(target, CanvasGroup.alpha, 0f, AnimateTime).setOnUpdate(OnUpdateCallback).setOnComplete(OnCompleteOut);
		}

		public virtual void OnUpdateCallback(float value)
		{
			CanvasGroup.alpha = value;
		}

		public virtual void OnCompleteIn()
		{

		}

		public virtual void OnCompleteOut()
		{

		}

		public virtual void SetCanvasGroupState(bool state)
		{
			CanvasGroup.interactable = state;
			CanvasGroup.blocksRaycasts = state;
		}
	}
}
