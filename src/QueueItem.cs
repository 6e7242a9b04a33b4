using UnityEngine;
using System.Collections;

/// <summary>
/// One entry of QueueableTest's list: a named job that takes WaitTime seconds.
/// </summary>
[System.Serializable]
public class QueueItem
{
    public string Name;
    public float WaitTime = 1f;

    public IEnumerator Something()
    {
        yield return new WaitForSeconds(WaitTime);
    }
}
