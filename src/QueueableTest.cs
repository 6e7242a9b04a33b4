/*
 * Runs each listed item's coroutine one after another on start, logging its name and the time
 * before and after each.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class QueueableTest : MonoBehaviour 
{
    public QueueItem[] s_list;

    // Use this for initialization
    public void Start()
    {
        StartCoroutine(RunQueue());
    }

    IEnumerator RunQueue()
    {
        foreach (QueueItem item in s_list)
        {
            Debug.Log("Item: " + item.Name + " Started!");
            Debug.Log(Time.time);
            // Yielding the nested coroutine pauses this loop until that item finishes.
            yield return StartCoroutine(item.Something());
            Debug.Log("Item: " + item.Name + " Ended!");
            Debug.Log(Time.time);
        }
    }
}
