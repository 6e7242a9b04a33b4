using UnityEngine;
using RacingGameKit;
using System.Collections.Generic;

/// <summary>
/// Scene singleton that plays one siren and sets its volume from the distance between the player
/// and the nearest police car it knows of.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class PoliceSound : MonoBehaviour
{
    // Singleton pattern.
    private static PoliceSound instance = null;

    // Our car go here.
    private Transform player;

    // The nearest police.
    private Transform nearest;

    // Play audio source on police siren.
    private AudioSource cachedSource;

    // Scene policies.
    private List<Transform> polices = new List<Transform>();

    // Maximum audio volume.
    private float MaxVolume = 0.6f;

    // Minimum audio volume.
    private float MinVolume = 0.2f;

    // Update from in seconds.
    private float updateInterval = 0.5f;

    // Max audio distance to lose volume.
    private float maxDistance = 10f;

    // Audio volume our audio source should be.
    private float wantedVolume;

    // Old audio volume.
    private float oldVolume;

    // Current audio volume.
    private float currentVolume;

    // We are enable?
    bool isEnabled;

    // Internal use of counter.
    private float internalCounter = 0f;

    // Internal use.
    private float internalDistance = 0f;
    float minDistance;
    public Race_Manager RaceManager;

    private void Awake()
    {
        cachedSource = GetComponent<AudioSource>();
        // The last PoliceSound to wake replaces the instance, and callers need this Awake to have
        // run first.
        instance = this;
        cachedSource.volume = MaxVolume;
        RaceManager = GameObject.Find("_RaceManager").GetComponent<Race_Manager>();
    }

    private void Update()
    {
        // Starts or stops the siren every frame based on whether a player and at least one police
        // car are set.
        isEnabled = CheckForEnabled();

        if (!isEnabled )
        {
            return;
        }

        // Nearest car and volume are only worked out about twice per second to keep the per-frame
        // cost low.
        if (internalCounter > updateInterval)
        {
            nearest = GetNearestPolice(polices.ToArray());
            AdjustSound();

            internalCounter = 0f;
        }

        internalCounter += Time.deltaTime;
        CheckRaceOver();
    }

    private void CheckRaceOver()
    {
        if (RaceManager == null)
        {
            return;
        }

        if(RaceManager.IsRaceFinished)
        {
            cachedSource.Stop();
        }
    }

    private void AdjustSound()
    {
        internalDistance = GetDistanceWithNearest();

        // Each step starts from the last wanted volume, not the source's clamped volume.
        oldVolume = wantedVolume;
        currentVolume = oldVolume;

        // Volume falls as 2 divided by distance: 4 m gives 0.5 and 10 m gives 0.2. A distance of 0
        // gives infinity, which the clamp brings down to 0.6.
        wantedVolume = 1f / internalDistance * 2f;  

        if (currentVolume < wantedVolume)
        {
            // The step uses one frame's deltaTime but runs only every half second, so the fade is
            // very small per update.
            currentVolume += Time.deltaTime;

            if (currentVolume >= wantedVolume)
            {
                currentVolume = wantedVolume;
            }
        } else if (currentVolume > wantedVolume)
        {
            currentVolume -= Time.deltaTime;

            if (currentVolume <= wantedVolume)
            {
                currentVolume = wantedVolume;
            }
        }

        cachedSource.volume = currentVolume;

        // Keeps the siren between 0.2 and 0.6, so it can still be heard at any distance.
        StaysBetweenMinMax();
    }
    
    private void StaysBetweenMinMax()
    {
        if (cachedSource.volume > MaxVolume)
        {
            cachedSource.volume = MaxVolume;
        }else if (cachedSource.volume < MinVolume)
        {
            cachedSource.volume = MinVolume;
        }
    }

    /// <summary>
    /// Gets the distance with nearest.
    /// </summary>
    /// <returns>The distance with nearest.</returns>
    private float GetDistanceWithNearest()
    {
        if (nearest == null || player == null)
        {
            // With no police car or player, maxDistance stands in, which gives 0.2, the lowest
            // volume.
            return maxDistance;
        }

        return Vector3.Distance(nearest.position, player.position);
    }

    /// <summary>
    /// Gets the nearest police.
    /// </summary>
    /// <returns>The nearest police.</returns>
    /// <param name="policeCars">Police cars.</param>
    private Transform GetNearestPolice(Transform[] policeCars)
    {
        Transform result = null;
        float min = Mathf.Infinity;
        // Only called once CheckForEnabled has confirmed a player, so player is set here.
        Vector3 playerVector = player.position;

        // Registered police cars that were later destroyed stay in the list.
        foreach(Transform police in policeCars)
        {
            float distance = Vector3.Distance( police.position, playerVector );

            if ( distance < min ) 
            { 
                result = police;
                min = distance;
            }
        }

        return result;
    }

    /// <summary>
    /// Checks for enabled.
    /// </summary>
    /// <returns><c>true</c>, if for enabled was checked, <c>false</c> otherwise.</returns>
    private bool CheckForEnabled()
    {
        if (player != null)
        {
            // Once the race is finished the siren stays off.
            if (polices != null && polices.Count > 0 && (RaceManager == null || !RaceManager.IsRaceFinished))
            {
                if (!cachedSource.isPlaying)
                { 
                    cachedSource.Play(); 
                }

                return true;
            }

            cachedSource.Stop();

            return false;
        }

        cachedSource.Stop();

        return false;
    }

    public void SetPlayer(Transform player)
    {
        this.player = player;
    }

    public void AddPolice(Transform police)
    {
        polices.Add(police);
    }

    public static PoliceSound GetInstance()
    {
        Debug.Log("Return PoliceSound: " + instance);
        return instance;
    }
}
