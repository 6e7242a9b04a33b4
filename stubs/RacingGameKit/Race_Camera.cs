// Stand-in for the Racing Game Kit's race camera (package not available here).
using UnityEngine;

namespace RacingGameKit
{
    /// <summary>
    /// Follows its target from behind and above, looking at it, after the frame's movement.
    /// </summary>
    public class Race_Camera : MonoBehaviour
    {
        private const float Distance = 6f;
        private const float Height = 2.5f;

        public Transform target;

        /// <summary>The followed car; the same as target.</summary>
        public Transform TargetVehicle
        {
            get { return target; }
            set { target = value; }
        }

        private void LateUpdate()
        {
            if (target == null)
            {
                return;
            }

            transform.position = target.position - target.forward * Distance + Vector3.up * Height;
            transform.LookAt(target);
        }
    }
}
