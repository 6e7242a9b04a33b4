/*
 * Wires three UI buttons to the answer methods of the RatingScript instance fetched in Start.
 * RatingScript's Awake must have run first, since GetInstance only returns the static field that
 * Awake sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatingView : MonoBehaviour
{
    private RatingScript ratingScript;

    public Button Oke_Button;
    public Button NotNow_Button;
    public Button Never_Button;

    void Start()
    {
        ratingScript = RatingScript.GetInstance();
        Oke_Button.onClick.AddListener(() => { OnAnswerOke(); });
        NotNow_Button.onClick.AddListener(() => { OnAnswerNotNow(); });
        Never_Button.onClick.AddListener(() => { OnAnswerNever(); });

        Debug.Log("Instance: " + ratingScript);
    }

    private void OnAnswerOke()
    {
        ratingScript.Answer_Oke();
    }

    private void OnAnswerNotNow()
    {
        ratingScript.Answer_NotNow();
    }

    private void OnAnswerNever()
    {
        ratingScript.Answer_Never();
    }
}
