/*
 * Each frame, copies this object's rigidbody speed, multiplied by three, into the RaceUI on the
 * object named _RaceManager, if one was found.
 */
using UnityEngine;

public class SpeedPusher : MonoBehaviour {

	GameObject RaceManager;
	RaceUI UI;
	Rigidbody cachedRigidbody;
	
	void Start(){
		RaceManager = GameObject.Find("_RaceManager");
		cachedRigidbody = GetComponent<Rigidbody>();
		if(RaceManager != null)
		{
			UI = RaceManager.gameObject.GetComponent(typeof(RaceUI)) as RaceUI;
			Debug.Log("Retrieve RaceUI: " + UI);
		}
	}

	void Update () {

		if(UI != null)
		{
	    UI.PlayerSpeed = cachedRigidbody.velocity.magnitude*3;
		}	
	}
}
