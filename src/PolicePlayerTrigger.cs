/*
 * Sits on a trigger child of a police vehicle. A Chaser makes the parent's AI chase the first
 * Player that enters and registers the vehicle with PoliceSound. A Blockade destroys its parent
 * vehicle when a Player leaves the trigger. Once the race is finished, the object switches itself
 * off.
 */
using UnityEngine;
using RacingGameKit;

public class PolicePlayerTrigger : MonoBehaviour {

    public enum enPoliceType
    {
        Chaser,
        Blockade
    };

    private SmartAICar ai;
    private GameObject parent;
    public enPoliceType PoliceType;
    public Race_Manager RaceManager;

    private void Awake()
    {
        switch (PoliceType)
        {
            case enPoliceType.Chaser:
                // Only a Chaser needs a SmartAICar on its parent; for a Blockade, ai stays null
                // and is never used.
                ai = transform.parent.GetComponent<SmartAICar> ();
                break;

            case enPoliceType.Blockade:
                break;
        }
        
        RaceManager = GameObject.Find ("_RaceManager").GetComponent<Race_Manager>();
        // The parent vehicle, used by both types.
        parent = gameObject.transform.parent.gameObject;
    }

    private void OnTriggerEnter(Collider other)
    {
        switch (PoliceType)
        {
            case enPoliceType.Chaser:
                HandleOnTriggerChaser (other);
                break;

            case enPoliceType.Blockade:
                break;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        switch (PoliceType)
        {
            case enPoliceType.Chaser:
                break;

            case enPoliceType.Blockade:
                // Blockades act when the player leaves the trigger, not when it enters.
                HandleOnTriggerBlockade(other);
                break;
        }
    }

    private void HandleOnTriggerChaser(Collider other)
    {
        // Checking TargetToFollow first means only the first Player is taken, and the vehicle is
        // added to PoliceSound just once.
        if (ai.TargetToFollow == null && other.tag == "Player")
        {
            PoliceSound.GetInstance ().AddPolice (parent.transform);
            Debug.Log("Player....");
            ai.TargetToFollow = other.transform;
            ai.FollowTarget = true;
        }
        
    }

    private void HandleOnTriggerBlockade(Collider other)
    {
        if (other.tag == "Player")
        {
            // Destroying the parent also removes this trigger with it.
            Destroy(parent);
        }
    }

    private void Update()
    {
        CheckRaceOver();
    }

    private void CheckRaceOver()
    {
        if (RaceManager == null) {
            return;
        }

        if (RaceManager.IsRaceFinished) {
            // Deactivating this object stops its Update and triggers; the parent vehicle stays in
            // the scene.
            gameObject.SetActive (false);
        }
    }
}
