// Stand-in for the LeanTween tweening library (package not available here).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Ease kinds; every tween of the stand-in runs linearly.</summary>
public enum LeanTweenType { notUsed }

/// <summary>
/// Starts tweens that the frame loop runs: a hidden object kept across scene loads advances them
/// by Time.deltaTime. A tween whose GameObject is destroyed is dropped.
/// </summary>
public static class LeanTween
{
    private static LeanTweenRunner runner;

    /// <summary>Tweens a float from one value to another, handing each step to onUpdate.</summary>
    public static LTDescr value(GameObject gameObject, Action<float> onUpdate, float from, float to, float time)
    {
        return value(gameObject, from, to, time).setOnUpdate(onUpdate);
    }

    /// <summary>Tweens a float; setOnUpdate receives each step.</summary>
    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr tween = Add(gameObject, time);
        tween.apply = ratio => { if (tween.onUpdate != null) tween.onUpdate(Mathf.Lerp(from, to, ratio)); };
        return tween;
    }

    /// <summary>Tweens the local scale from its value when the tween starts.</summary>
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr tween = Add(gameObject, time);
        Vector3 from = Vector3.zero;
        tween.start = () => from = gameObject.transform.localScale;
        tween.apply = ratio => gameObject.transform.localScale = Vector3.Lerp(from, to, ratio);
        return tween;
    }

    /// <summary>Tweens the anchored position from its value when the tween starts.</summary>
    public static LTDescr move(RectTransform rectTransform, Vector3 to, float time)
    {
        LTDescr tween = Add(rectTransform.gameObject, time);
        Vector3 from = Vector3.zero;
        tween.start = () => from = rectTransform.anchoredPosition3D;
        tween.apply = ratio => rectTransform.anchoredPosition3D = Vector3.Lerp(from, to, ratio);
        return tween;
    }

    /// <summary>Stops every tween of the GameObject where it is, without completing it.</summary>
    public static void cancel(GameObject gameObject)
    {
        if (runner != null)
        {
            runner.Tweens.RemoveAll(tween => tween.gameObject == gameObject);
        }
    }

    private static LTDescr Add(GameObject gameObject, float time)
    {
        if (runner == null)
        {
            GameObject holder = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(holder);
            runner = holder.AddComponent<LeanTweenRunner>();
        }

        LTDescr tween = new LTDescr { gameObject = gameObject, time = time };
        runner.Tweens.Add(tween);
        return tween;
    }
}

/// <summary>
/// One running tween; the set methods chain.
/// </summary>
public class LTDescr
{
    internal GameObject gameObject;
    internal float time;
    internal float delay;
    internal float passed;
    internal bool started;
    internal bool pingPong;
    internal Action start;
    internal Action<float> apply;
    internal Action<float> onUpdate;
    internal Action onComplete;

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    /// <summary>Kept for the caller: the stand-in eases linearly.</summary>
    public LTDescr setEase(LeanTweenType easeType)
    {
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>Goes back and forth for ever, until cancelled.</summary>
    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        return this;
    }

    /// <summary>Advances the tween; true once it has completed.</summary>
    internal bool Step(float deltaTime)
    {
        if (delay > 0f)
        {
            delay -= deltaTime;
            return false;
        }

        if (!started)
        {
            started = true;
            if (start != null)
            {
                start();
            }
        }

        passed += deltaTime;
        float ratio = time > 0f ? passed / time : 1f;
        apply(pingPong ? Mathf.PingPong(ratio, 1f) : Mathf.Clamp01(ratio));
        return !pingPong && ratio >= 1f;
    }
}

/// <summary>
/// The hidden component that runs the tweens each frame.
/// </summary>
internal class LeanTweenRunner : MonoBehaviour
{
    internal readonly List<LTDescr> Tweens = new List<LTDescr>();

    private void Update()
    {
        foreach (LTDescr tween in Tweens.ToArray())
        {
            if (!Tweens.Contains(tween))
            {
                continue;
            }

            if (tween.gameObject == null)
            {
                Tweens.Remove(tween);
            }
            else if (tween.Step(Time.deltaTime))
            {
                Tweens.Remove(tween);
                if (tween.onComplete != null)
                {
                    tween.onComplete();
                }
            }
        }
    }
}
