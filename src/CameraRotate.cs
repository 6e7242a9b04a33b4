/*
 * Switches between a menu view and an orbiting car view using two double-click buttons. Opening
 * hides the menu canvases, swaps which button is shown, starts the orbit, sets the lens flare
 * material's tint alpha to zero and schedules a return hint to fade in and then out. It also sets
 * BackButtonHandler.MenuFlow to CheckingCar. Closing undoes all of this and can also be triggered
 * by a CustomActionEvent with the matching ID. The flare's normal tint is read from the shared
 * material in OnEnable and written back in OnDisable.
 */
using UnityEngine;
using VELVADOR.UI;
using WelbeVel.Events;

public class CameraRotate : MonoBehaviour 
{
    /// <summary>
    /// Only CustomActionEvent instances carrying this ID close the view; every other event is
    /// ignored.
    /// </summary>
    private const int EventID = 12;

    public float AnimateTime = 1f;

    /// <summary>
    /// Length in seconds of each fade of ReturnText, whether in or out; it is also part of the hide
    /// delay.
    /// </summary>
    public float TextAnimateTime = 0.5f;
    /// <summary>
    /// Seconds the hint stays fully visible after its fade-in finishes, before the fade-out begins.
    /// </summary>
    public float WaitTimeToHideText = 3f;
    public float DelayShowText = 0.5f;

    public DoubleClick OpenBtn;
	public DoubleClick CloseBtn;

	public GameObject MenuCanvas;
	public GameObject DailyRewardBtnCanvas;
    public OrbitAroundObject OrbitClass;
	public UnityEngine.UI.Text ReturnText;

	public Material LensFlareMat;

    /// <summary>
    /// This flag is static, so every instance shares it. OpenCallback does nothing while it is
    /// false, but CloseCallback is not gated by it.
    /// </summary>
    public static bool IsEnabled = false;

    /// <summary>
    /// Holds the flare tint the material had at OnEnable; disabledColor is the same colour with
    /// alpha 0, which hides the flare while the car view is open.
    /// </summary>
    private Color lensFlareColor;
    private Color disabledColor;

    void OnEnable()
    {
		OpenBtn.Callback += OpenCallback;
		CloseBtn.Callback += CloseCallback;

		SetGameObjectState(OpenBtn.gameObject, true);
		SetGameObjectState(CloseBtn.gameObject, false);

		// A zero duration hides the hint at once, so it starts invisible until ShowText runs.
		ReturnText.CrossFadeAlpha(0f,0f,true);

        SetupColorsLensFlare();

        // The hardware back button reaches this class through this listener; OnDisable removes it
        // again.
        EventSystem.Instance.AddListener<CustomActionEvent>(OnBackbuttonPressed);
    }

    void OnDisable()
    {
		OpenBtn.Callback -= OpenCallback;
		CloseBtn.Callback -= CloseCallback;

		// The flare's normal tint goes back on the shared material, so OnEnable reads it again.
		SetLensFlareColor(lensFlareColor);

		EventSystem.Instance.RemoveListener<CustomActionEvent>(OnBackbuttonPressed);
    }

	private void SetGameObjectState(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	private void OpenCallback()
	{
        if (!IsEnabled) return;

		// The view only opens from the base menu flow, so an open request from any other menu flow
		// is ignored.
		if (BackButtonHandler.MenuFlow != BackButtonHandler.enMenuFlow.Base)
			return;

		SetGameObjectState(MenuCanvas, false);
		SetGameObjectState(DailyRewardBtnCanvas, false);

		SetGameObjectState(OpenBtn.gameObject, false);
		SetGameObjectState(CloseBtn.gameObject, true);

		// Hint timers left from an earlier opening would show or hide this one's hint.
		CancelInvoke();
		Invoke("ShowText",DelayShowText);
		// With the defaults (delay 0.5, fade 0.5, wait 3), the fade-in starts at 0.5 s and
		// completes at 1.0 s, and the fade-out starts at 4.0 s, which leaves exactly
		// WaitTimeToHideText of full visibility.
		Invoke("HideText", WaitTimeToHideText + TextAnimateTime + DelayShowText);

		OrbitClass.SetState(true);
        SetLensFlareColor(disabledColor);

		BackButtonHandler.MenuFlow = BackButtonHandler.enMenuFlow.CheckingCar;
	}

	private void CloseCallback()
	{
		SetGameObjectState(MenuCanvas, true);
		SetGameObjectState(DailyRewardBtnCanvas, true);

		SetGameObjectState(OpenBtn.gameObject, true);
		SetGameObjectState(CloseBtn.gameObject, false);

		OrbitClass.SetState(false);
        SetLensFlareColor(lensFlareColor);

		// Cancels any pending ShowText so that closing within the first DelayShowText seconds
		// cannot make the hint reappear after the view has closed.
		CancelInvoke();
		HideText();

		// Close checks neither IsEnabled nor the current flow, so a back event always returns the
		// menu flow to Base.
		BackButtonHandler.MenuFlow = BackButtonHandler.enMenuFlow.Base;
	}

    void SetupColorsLensFlare()
    {
        // The shader of LensFlareMat must expose "_TintColor". The value is read again on every
        // enable, so whatever tint the material holds at that moment becomes the normal colour.
        lensFlareColor = LensFlareMat.GetColor("_TintColor");
        disabledColor = lensFlareColor;
        disabledColor.a = 0f;
    }

    void SetLensFlareColor(Color col)
    {
        LensFlareMat.SetColor("_TintColor", col);
    }

    #region Show/ Hide controls
    void ShowText()
    {
		// Passing true ignores time scale, so the fade still runs while the game is paused through
		// Time.timeScale.
		ReturnText.CrossFadeAlpha(1f,TextAnimateTime,true);
    }

    void HideText()
    {
		ReturnText.CrossFadeAlpha(0f,TextAnimateTime,true);
    }
    #endregion

    #region Hardware Back button Implementation
    private void OnBackbuttonPressed(CustomActionEvent evt)
    {
        // Any event whose ID differs from EventID is ignored here.
        if (evt.ID != EventID)
            return;

        Debug.Log("@OnBackbuttonPressed - Event Received");
        CloseCallback();
    }
    #endregion
}
