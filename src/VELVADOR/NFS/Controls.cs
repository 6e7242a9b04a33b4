using UnityEngine;

namespace VELVADOR.NFS
{
    /// <summary>
    /// Applies the steering scheme in Global.ControlID to the PlayerController on this object.
    /// Schemes 0 and 1 steer by tilt, 2 by the arrow buttons and 3 by tapping the screen's sides;
    /// only scheme 1 has a throttle pedal, the others accelerate by themselves. The brake pedal is
    /// part of every scheme.
    /// </summary>
    public class Controls : MonoBehaviour
    {
        /// <summary>
        /// Shown only in scheme 1.
        /// </summary>
        public GameObject ThrottlePedal;

        /// <summary>
        /// The left and right arrow buttons, shown only in scheme 2.
        /// </summary>
        public GameObject ArrowButtons;

        /// <summary>
        /// The invisible left and right halves of the screen, active only in scheme 3.
        /// </summary>
        public GameObject TapAreas;

        /// <summary>
        /// Called by RaceTutorial, which may run before this object's Awake, so the controller is
        /// looked up here.
        /// </summary>
        public void Init()
        {
            int id = Global.ControlID;
            PlayerController playerController = GetComponent<PlayerController>();

            playerController.AccelerometerForSteer = id == 0 || id == 1;
            playerController.AutoThrottle = id != 1;

            SetState(this.ThrottlePedal, id == 1);
            SetState(this.ArrowButtons, id == 2);
            SetState(this.TapAreas, id == 3);
        }

        private void SetState(GameObject go, bool state)
        {
            if (go != null)
            {
                go.SetActive(state);
            }
        }
    }
}
