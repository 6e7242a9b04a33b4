/*
 * Breaks a sign into loose physics pieces. On any collision, or when a collider tagged Player or
 * AI enters its trigger, each Rigidbody in rbs becomes non-kinematic and receives an explosion
 * force centred on the other object's position. The first collision also turns the BoxCollider
 * into a trigger, so later contacts arrive through OnTriggerEnter.
 */
using UnityEngine;
using VELVADOR;

public class StopSign : MonoBehaviour
{
    public Rigidbody[] rbs;
    public BoxCollider bc;

    Vector3 hitObjectPos;
    public float ExplosionRadius = 5f;
    public float ExplosionPower = 10f;
    public float UpwardsModifier = 3f;
    public float ExplosionDelay = 0.1f;

    void Awake()
    {
        // rbs can be filled in the inspector through the Set all context menu; otherwise it is
        // filled here, including this object's own Rigidbody if it has one.
        if(rbs == null || rbs.Length == 0)
            SetAll();
    }

    [ContextMenu("Set all")]
    void SetAll()
    {
        rbs = this.gameObject.GetComponentsInChildren<Rigidbody>();
        bc = GetComponent<BoxCollider>();
    }

    void SetKinematicState(Rigidbody rb, bool state)
    {
        rb.isKinematic = state;
    }

    void SetKinematicOnAll(bool state)
    {
		foreach(Rigidbody rb in rbs)
		{
			SetKinematicState(rb, state);
		}
    }

    void ApplyExplosionForce(Rigidbody rb, Vector3 pos)
    {
        // A body farther than ExplosionRadius from pos gets no force; UpwardsModifier adds upward
        // lift to the push.
        rb.AddExplosionForce(ExplosionPower, pos, ExplosionRadius, UpwardsModifier);
    }

    void ApplyOnAll()
    {
        foreach(Rigidbody rb in rbs)
        {
            ApplyExplosionForce(rb, hitObjectPos);
        }
    }

    void OnCollisionEnter(Collision other)
    {
        
        // After this, contacts no longer collide physically and are filtered by tag in
        // OnTriggerEnter instead.
        bc.isTrigger = true;
        hitObjectPos = other.transform.position;
        SetKinematicOnAll(false);
        ApplyOnAll();
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player" || other.tag == "AI")
        {
		if(other.tag == "Player")
			VELVADOR.NotificationSystem.NotificationSystem.ShowMessage("Wow!!!", true, true);
            hitObjectPos = other.transform.position;
            SetKinematicOnAll(false);
            ApplyOnAll();
        }
    }
}
