/*
 * Keeps the player's car from responding to input until the race manager reports the race both
 * started and ready; after that, nothing in this class turns control off again.
 */
using UnityEngine;
using RacingGameKit;

public class PlayerBridge : MonoBehaviour {
    public RCCCarControllerV2 carController;
    public Race_Manager raceManager;

    private void Awake () {
        carController = gameObject.GetComponent (typeof (RCCCarControllerV2)) as RCCCarControllerV2;
        // Needs a scene object named "_RaceManager" that carries a Race_Manager.
        raceManager = GameObject.Find ("_RaceManager").GetComponent (typeof (Race_Manager)) as Race_Manager;

        carController.canControl = false;
    }

    private void Start () {
    }
    private void Update () {
        // Both flags are checked every frame, so control switches on in the first frame both are
        // true.
        if (raceManager.IsRaceStarted && raceManager.IsRaceReady) {
            carController.canControl = true;
        }
    }
}
