/*
 * On each LateUpdate, copies the Target's X and Z to this object while keeping its own height; it
 * does nothing when there is no Target.
 */
using UnityEngine;

namespace VELVADOR.NFS
{
	public class CameraFollow : MonoBehaviour 
	{
		public Transform Target;

		void LateUpdate()
		{
			if (Target == null) return;

			transform.position = new Vector3 (Target.position.x,transform.position.y, Target.position.z);
		}
	}
}
