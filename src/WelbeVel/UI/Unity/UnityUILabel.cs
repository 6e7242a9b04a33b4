/*
 * Caches the Text component during Awake; UpdateLabel then copies the base LabelValue into it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.UI.Unity
{
	public class UnityUILabel : BaseUILabel 
	{
		private Text label;

		public Text Label
		{
			get
			{
				return label;
			}
			set
			{
				label = value;
			}
		}

		protected virtual void Awake()
		{
			label = GetComponent<Text>();
		}

		protected virtual void UpdateLabel ()
		{
			Label.text = LabelValue;
		}
	}
}
