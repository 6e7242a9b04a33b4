// Stand-in for the Google Universal Analytics plugin's Analytics component (package not available here).
using UnityEngine;

/// <summary>
/// Makes itself Analytics.gua in Awake. Hits are logged, not sent.
/// </summary>
public class Analytics : MonoBehaviour
{
    public static Analytics gua;

    private void Awake()
    {
        gua = this;
    }

    public void sendEventHit(string category, string action, string label, int value)
    {
        Debug.Log("Analytics event: " + category + " | " + action + " | " + label + " | " + value);
    }
}
