/*
 * Shows a rating prompt once stored play counters reach their thresholds. Sessions and levels are
 * counted in PlayerPrefs. Another script calls CheckIfCanAskForRate, and the next Update compares
 * each counter with its threshold, fades the CanvasGroup window in and resets the counter that
 * fired. "Not now" only fades the window out. "Never" and "Oke" also store a disabled flag and
 * destroy the object one second later. A static instance is set in Awake and cleared in
 * DestroyRate, and callers reach it through GetInstance.
 */
using TorviMex.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class RatingScript : MonoBehaviour
{

    /// <summary>
    /// PlayerPrefs keys for the two counters and the enabled flag. Renaming a key loses any value
    /// already saved under the old name.
    /// </summary>
    private const string SESIONS_STARTED_PREFIX = "SesionStartedPrefix";
    private const string LEVELS_PLAYED_PREFIX = "LevelsPlayedPrefix";
    private const string ISENABLED_PREFIX = "IsEnabled_Prefix";
    /// <summary>
    /// Android store URI prefix. Awake appends BundleID to it to build URL.
    /// </summary>
    private const string MARKET_LINK = "market://details?id=";


    /// <summary>
    /// Reads 0 when the key is absent. The setter writes to PlayerPrefs at once, and Update sets it
    /// back to 0 after a prompt is shown.
    /// </summary>
    public static int SessionsStarted
    {
        get { return PlayerPrefs.GetInt(SESIONS_STARTED_PREFIX, 0); }
        set
        {
            PlayerPrefs.SetInt(SESIONS_STARTED_PREFIX, value);
            Debug.Log("Sessions - Played: " + PlayerPrefs.GetInt(SESIONS_STARTED_PREFIX, 0));
        }
    }

    public static int LevelsPlayed
    {
        get { return PlayerPrefs.GetInt(LEVELS_PLAYED_PREFIX, 0); }
        set
        {
            PlayerPrefs.SetInt(LEVELS_PLAYED_PREFIX, value);
            Debug.Log("Levels - Played: " + PlayerPrefs.GetInt(LEVELS_PLAYED_PREFIX, 0));
        }
    }

    public bool IsEnabled
    {
        // Defaults to 1, so the prompt stays enabled until Answer_Never or Answer_Oke writes 0.
        get { return (PlayerPrefs.GetInt(ISENABLED_PREFIX, 1) == 1) ? true : false; }
        set { PlayerPrefs.SetInt(ISENABLED_PREFIX, value ? 1 : 0); }
    }



    private static RatingScript _instance;
    private string URL = string.Empty;
    private MonetizationDatabase database;




    /// <summary>
    /// Inspector default only; Awake replaces it with the bundle identifier from the
    /// MonetizationDatabase resource.
    /// </summary>
    public string BundleID = "com.vg.carracingfever3d";
    public int AskAfterThisManyPlayedLevels = 3;
    public int AskAfterThisManyPlayedSessions = 3;
    public float AnimateInTime = 1f;
    public float AnimateOutTime = 0.5f;
    public CanvasGroup CanvasGroup;

    void Awake()
    {
        if (!IsEnabled)
        {
            DestroyRate();
        }

        _instance = this;
        // Requires an asset named MonetizationDatabase under a Resources folder, because the next
        // line reads from it without a check.
        database = (MonetizationDatabase)Resources.Load("MonetizationDatabase");
        BundleID = database.PlayerSettings.BundleIndetifier;

        // The window starts invisible and click-through, and stays that way until AnimateIn
        // finishes.
        CanvasGroup.alpha = 0;
        CanvasGroup.blocksRaycasts = false;
        CanvasGroup.interactable = false;

        URL = MARKET_LINK + BundleID;
    }


    public static RatingScript GetInstance()
    {
        return _instance;
    }


    private bool isShowing;

    void Update()
    {

        // After an answer the window fades out and DelayedAction destroys it.
        if (!IsEnabled && !isShowing)
        {
            DestroyRate();
        }

        // One-shot request, consumed on the next frame even when no threshold is met.
        if (checkForRating)
        {
            checkForRating = false;
            if (!isShowing)
            {
                // Both checks can pass in the same frame. For example, sessions 3 and levels 5
                // with both thresholds at 3 start two fade-in coroutines and reset both counters
                // to 0.
                if (SessionsStarted >= AskAfterThisManyPlayedSessions)
                {
                    ShowWindow();
                    SessionsStarted = 0;
                }

                if (LevelsPlayed >= AskAfterThisManyPlayedLevels)
                {
                    ShowWindow();
                    LevelsPlayed = 0;
                }
            }
        }

    }



    /******************************************************* UI METHODS */

    private void DestroyRate()
    {
        CanvasGroup.alpha = 0;
        CanvasGroup.blocksRaycasts = false;
        CanvasGroup.interactable = false;

        _instance = null;
        Destroy(this.gameObject);
    }


    [ContextMenu("Show Window")]
    private void ShowWindow()
    {
        isShowing = true;
        StartCoroutine(AnimateIn());
    }

    [ContextMenu("Hide Window")]
    private void HideWindow()
    {
        StartCoroutine(AnimateOut());
    }

    /// <summary>
    /// Alpha follows elapsed seconds clamped to 0..1. With AnimateInTime 2 it reaches 1 after one
    /// second; with 0.5 it reaches only about 0.5 before the final snap to 1. Input turns on only
    /// at the end.
    /// </summary>
    private IEnumerator AnimateIn()
    {
        float counter = 0f;

        while (counter < AnimateInTime)
        {
            counter += Time.deltaTime;
            CanvasGroup.alpha = Mathf.Clamp(counter, 0, 1);
            yield return null;
        }

        CanvasGroup.alpha = 1;
        CanvasGroup.blocksRaycasts = true;
        CanvasGroup.interactable = true;
    }


    private IEnumerator AnimateOut()
    {
        // The alpha falls from 1 to 0 over AnimateOutTime.
        float counter = AnimateOutTime;

        while (counter > 0)
        {
            counter -= Time.deltaTime;
            // Example: AnimateOutTime 0.5 with 0.1 s elapsed leaves counter 0.4, so alpha is 0.8.
            CanvasGroup.alpha = Mathf.Clamp(counter / AnimateOutTime, 0, 1);
            yield return null;
        }
        CanvasGroup.alpha = 0;
        CanvasGroup.blocksRaycasts = false;
        CanvasGroup.interactable = false;
    }

    private void DelayedAction()
    {
        DestroyRate();
    }

    public void Answer_NotNow()
    {
        Debug.Log("Not Now Please!");
        HideWindow();
    }

    public void Answer_Never()
    {
        Debug.Log("NEVVVEERRRR!");
        HideWindow();
        IsEnabled = false;
        // Invoke finds the method by its name string, so renaming DelayedAction breaks this
        // without a compile error. The 1 s delay outlasts the default 0.5 s fade-out.
        Invoke("DelayedAction", 1f);

    }

    public void Answer_Oke()
    {
        Debug.Log("OKE!");
        HideWindow();
        // The store page is opened before the flag is stored.
        Application.OpenURL(URL);
        IsEnabled = false;
        Invoke("DelayedAction", 1f);
    }

    /******************************************************* RATING METHODS */
    private bool checkForRating = false;

    /// <summary>
    /// Only raises a flag. The check runs in the next Update, which Unity does not call while this
    /// component is disabled.
    /// </summary>
    public void CheckIfCanAskForRate()
    {
        checkForRating = true;
    }

}
