/*
 * Forwards the attached Button's clicks to the base onClick. The listener is added on enable and
 * removed on disable, so re-enabling does not register it twice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace WelbeVel.UI.Unity
{
	public class UnityUIButton : BaseUIButton 
	{
		private Button btn;

		protected virtual void Awake()
		{
			btn = GetComponent<Button>();
		}

		protected virtual void OnEnable ()
		{
		    btn.onClick.AddListener(onClick);
		}
		
		protected virtual void OnDisable ()
		{
			btn.onClick.RemoveListener(onClick);
		}

		public override void onClick ()
		{
			base.onClick ();
		}
	}
}
