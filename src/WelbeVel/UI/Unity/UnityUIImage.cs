/*
 * Caches the Image component on the same GameObject during Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.UI.Unity
{
	public class UnityUIImage : BaseEventHandler 
	{
		private Image image;

		public Image Image
		{
			get
			{
				return image;
			}
			set
			{
				image = value;
			}
		}

		protected virtual void Awake()
		{
			image = GetComponent<Image>();
		}
	}
}
