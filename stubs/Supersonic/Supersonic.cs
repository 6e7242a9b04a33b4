// Stand-in for the Supersonic ads SDK (package not available here).
// Ads are not rebuilt: the rewarded video and the offer wall are blank.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ads front. showRewardedVideo plays a blank video that ends on the next frame and then
/// raises SupersonicEvents.onRVAdCreditedEvent; the offer wall opens blank and credits only when a
/// test calls CreditOfferWallForTest.
/// </summary>
public static class Supersonic
{
    public static void init()
    {
        Debug.Log("Supersonic: init");
    }

    public static void initRewardedVideo(string appKey, string userId)
    {
        Debug.Log("Supersonic: rewarded video ready for " + appKey);
    }

    /// <summary>Plays a blank video; on the next frame it credits one reward.</summary>
    public static void showRewardedVideo()
    {
        Debug.Log("Supersonic: playing a blank rewarded video");
        NextFrameRunner.Later(() => SupersonicEvents.CreditRewardedVideo(1));
    }

    public static void showOfferWall(string appKey, string userId, Dictionary<string, object> parameters)
    {
        Debug.Log("Supersonic: blank offer wall opened");
    }

    /// <summary>For tests only: the offer wall credits the user, as a completed offer would.</summary>
    public static void CreditOfferWallForTest()
    {
        SupersonicEvents.CreditOfferWall(new Dictionary<string, object>());
    }
}

/// <summary>
/// The ads callbacks. The rewarded video credits with the number of rewards earned; what one is
/// worth is the caller's business.
/// </summary>
public static class SupersonicEvents
{
    public static event Action<int> onRVAdCreditedEvent;
    public static event Action<Dictionary<string, object>> onOWAdCreditedEvent;

    internal static void CreditRewardedVideo(int rewards)
    {
        if (onRVAdCreditedEvent != null)
        {
            onRVAdCreditedEvent(rewards);
        }
    }

    internal static void CreditOfferWall(Dictionary<string, object> credit)
    {
        if (onOWAdCreditedEvent != null)
        {
            onOWAdCreditedEvent(credit);
        }
    }
}

/// <summary>
/// The hidden component, kept across scene loads, that runs actions on the next frame: it ends
/// Supersonic's blank videos and answers Unibiller's purchases.
/// </summary>
internal class NextFrameRunner : MonoBehaviour
{
    private static NextFrameRunner instance;
    private readonly List<Action> pending = new List<Action>();

    /// <summary>Runs the action on the next frame.</summary>
    internal static void Later(Action action)
    {
        if (instance == null)
        {
            GameObject holder = new GameObject("~NextFrame");
            UnityEngine.Object.DontDestroyOnLoad(holder);
            instance = holder.AddComponent<NextFrameRunner>();
        }

        instance.pending.Add(action);
    }

    private void Update()
    {
        Action[] due = pending.ToArray();
        pending.Clear();
        foreach (Action action in due)
        {
            action();
        }
    }
}
