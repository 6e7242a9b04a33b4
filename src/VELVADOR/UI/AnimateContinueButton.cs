/*
 * While enabled, swings the target's local x back and forth between its Awake value and that value
 * plus Amount, taking AnimateTime each way. Disabling cancels the tween.
 */
using UnityEngine;

namespace VELVADOR.UI
{
	public class AnimateContinueButton : MonoBehaviour
	{
		public RectTransform target;

		float defaultX;

		public float AnimateTime = 0.5f;
		public float Amount = 2f;

		void Awake()
		{
			// Capturing this once means each OnEnable tweens from the original x.
			defaultX = this.target.localPosition.x;
		}

		void OnEnable()
		{
			LeanTween.value(this.gameObject, defaultX, defaultX + Amount, AnimateTime).setLoopPingPong().setOnUpdate(OnUpdateValue);
		}

		void OnDisable()
		{
			LeanTween.cancel(this.gameObject);
		}

		void OnUpdateValue(float value)
		{
			Vector3 pos = this.target.localPosition;
			pos.x = value;
			this.target.localPosition = pos;
		}
	}
}
