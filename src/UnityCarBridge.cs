/*
 * Keeps a non-player car at rest until the race manager reports the race both ready and started,
 * then gives its waypoint tracker the circuit from the bridge once; isStarted stops every later
 * frame from repeating that.
 */
using VELVADOR.RGK;
using RacingGameKit;
using UnityEngine;
using UnityStandardAssets.Utility;

public class UnityCarBridge : MonoBehaviour {

	private RGKBridge 	bridge;
	private WaypointProgressTracker wpTracker;
	private Race_Manager raceManager;
	private Racer_Register register;
	private Rigidbody rb;

	public WaypointCircuit circuit;
	private bool 	isStarted;

	private void Awake() {
		bridge = GameObject.Find("RGKBridge").GetComponent<RGKBridge>();
		raceManager = GameObject.Find("_RaceManager").GetComponent<Race_Manager>();
		
		register = GetComponent<Racer_Register>();
		rb = GetComponent<Rigidbody>();
		wpTracker = GetComponent<WaypointProgressTracker>();
	}

	// Use this for initialization
	void Start () {
		register.IsPlayer = false;
	}
	
	// Update is called once per frame
	void Update () {

		if(isStarted) return;

		if (raceManager.IsRaceReady && raceManager.IsRaceStarted)
		{
			circuit = bridge.GetWaypointCircuit();
			wpTracker.SetCircuit(circuit);
			isStarted = true;
		}
		else
		{
			// Only linear velocity is zeroed on each waiting frame; rotation is left alone.
			rb.velocity = Vector3.zero;
		}
	}
}
