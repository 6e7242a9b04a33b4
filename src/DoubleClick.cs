using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Raises Callback when the button on this object is clicked twice within MaxInterval seconds.
/// </summary>
[RequireComponent(typeof(Button))]
public class DoubleClick : MonoBehaviour
{
    public delegate void DoubleClickHandler();
    public event DoubleClickHandler Callback;

    private const float MaxInterval = 0.4f;

    /// <summary>
    /// Time of the first click of a pair, or below zero when none is waiting.
    /// </summary>
    private float firstClickTime = -1f;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        if (firstClickTime >= 0f && Time.time - firstClickTime <= MaxInterval)
        {
            firstClickTime = -1f;
            if (Callback != null)
            {
                Callback();
            }
        }
        else
        {
            firstClickTime = Time.time;
        }
    }
}
