/*
 * Tracks the player's health, takes a fixed amount off for each collision hard enough to count,
 * plays a hit sound, and raises the static OnPlayerDied event once when health runs out.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlayerHealth : MonoBehaviour {
    public delegate void GameOverHandler();
    /// <summary>
    /// The most recent PlayerHealth to run Awake, returned by GetInstance.
    /// </summary>
    private static PlayerHealth instance;
    /// <summary>
    /// Static, so subscribers hear deaths from any PlayerHealth instance.
    /// </summary>
    public static event PlayerHealth.GameOverHandler OnPlayerDied;

    [SerializeField]
    private int maxHealth;

    [SerializeField]
    private int currentHealth;

    /// <summary>
    /// Shared by all instances; each counted hit removes 25.
    /// </summary>
    private static int DamageReceived = 25;

    [SerializeField]
    private AudioSource collisionSound;

    [SerializeField]
    private float collisonForce;

    public int MaxHealth
    {
        get { return maxHealth; }
        set { maxHealth = value; }
    }

    public int CurrentHealth
    {
        get { return this.currentHealth; }
        set { this.currentHealth = value; }
    }

    public AudioSource CollisionSound
    {
        get { return collisionSound; }
        set { collisionSound = value; }
    }

    public float CollisionForce
    {
        get { return collisonForce; }
        set { collisonForce = value; }
    }

    private void Awake()
    {
        SetupAudioSource();
        
        // Overwrites any currentHealth set in the inspector, so every life begins at maxHealth.
        currentHealth = maxHealth;
        instance = this;
    }

    private void SetupAudioSource()
    {
        collisionSound = GetComponent<AudioSource>();
        collisionSound.playOnAwake = false;
        collisionSound.volume = 0.6f;
    }

    /// <summary>
    /// With maxHealth 100, four hits give 75, 50, 25 and 0, and the fourth raises the event; a
    /// fifth gives -25 and raises nothing.
    /// </summary>
    public void HitThePlayer()
    {
        currentHealth -= DamageReceived;
        Debug.Log("Player Health: " + currentHealth);

        PlaySound();

        // Only the hit that takes health to zero or below raises OnPlayerDied.
        if (currentHealth <= 0 && currentHealth + DamageReceived > 0)
        {
            PlayerDied();
        }
    }

    private void OnCollisionEnter(Collision c)
    {
        // Uses the relative speed of the two bodies, so a slow player hit by a fast car still
        // counts.
        if (c.relativeVelocity.magnitude > CollisionForce)
        {
            SpawnParticles(c.transform.position);
            HitThePlayer();
        }
    }

    private void SpawnParticles(Vector3 point)
    {
        Debug.Log("Spawn Particle");
    }

    private void PlaySound()
    {
        collisionSound.Play();
    }

    private void PlayerDied()
    {
        Debug.Log("Player Died");
        if(OnPlayerDied != null)
        {
            OnPlayerDied();
        }
    }

    /// <summary>
    /// Leaves currentHealth as it is; the new maximum applies only at the next Awake.
    /// </summary>
    public void SetMaxHealth(int health)
    {
        maxHealth = health;
    }

    public static PlayerHealth GetInstance()
    {
        return instance;
    }
}
