/*
 * Shared ID test for UI elements: an event ID of 0 matches every element.
 */
using UnityEngine;

namespace WelbeVel.UI
{
	public class BaseUIElement : MonoBehaviour, IUIElement
	{
		protected bool CheckID(int id, int evtID)
		{
			if (evtID == id || evtID == 0) {
				return true;
			}
			return false;
		}
	}
}
