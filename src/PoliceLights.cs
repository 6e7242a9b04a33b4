/*
 * Spins the red and blue light objects in opposite directions about the Y axis at RotationSpeed
 * degrees per second.
 */
using UnityEngine;

public class PoliceLights : MonoBehaviour {

    public GameObject RedLight;
    public GameObject BlueLight;
    public float RotationSpeed;

    /// <summary>
    /// Angles are kept here rather than read back from the transforms, so each frame sets the
    /// lights' X and Z rotation to zero.
    /// </summary>
    private Vector3 redEulerAngles = Vector3.zero;
    private Vector3 blueEulerAngles = Vector3.zero;

    // Update is called once per frame
    void Update () {
        redEulerAngles.y += RotationSpeed * Time.deltaTime;
        blueEulerAngles.y -= RotationSpeed * Time.deltaTime;

        RedLight.transform.eulerAngles = redEulerAngles;
        BlueLight.transform.eulerAngles = blueEulerAngles;
    }
}
