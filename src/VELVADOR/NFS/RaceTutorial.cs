/*
 * Runs a step-by-step tutorial overlay in a race level. Awake runs it only when
 * Global.TutorialState is false and the level name contains "Tutorial"; otherwise Awake
 * initialises Controls and destroys the object. Every Continue button calls Save, a state machine
 * over TutorialState with ExplainControlsState nested inside EXPLAINS_CONTROLS. Each step closes
 * its panel, advances the state and opens the next panel through a delayed Invoke by method name.
 * Control-scheme and speed-unit choices are written straight to Global. Time.timeScale goes to 1
 * after the controls choice, to 0 shortly after the nitro panel appears, and back to 1 on its
 * Continue.
 */
namespace VELVADOR.NFS
{
    using TorviMex.Racing;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class RaceTutorial : MonoBehaviour
    {
        /// <summary>
        /// Static, so every script sees one value. Awake sets it to true only when the tutorial
        /// runs, and Save clears it at the end of the controls explanation.
        /// </summary>
        public static bool IsInTutorial = false;
        /// <summary>
        /// Current step. Start sets it to START, so any Inspector value is overridden, and Save
        /// advances it.
        /// </summary>
        public RaceTutorial.enTutorialState TutorialState;
        public RaceTutorial.enExplainControlsState ExplainControlsState;
        /// <summary>
        /// Init runs at once when no tutorial runs; otherwise it waits until the controls
        /// explanation ends.
        /// </summary>
        public Controls Controls;
        public CanvasGroup Canvas_Tutorial;
        public CanvasGroup Canvas_HUD;
        public GameObject BackGround;
        public GameObject NitroButton;
        public GameObject StartScreen;
        public GameObject Explains_Controls;
        public GameObject Explains_Nitro;
        public GameObject Choose_Controls;
        public GameObject Choose_SpeedUnit;
        public GameObject Explain_Controls_Start;
        public GameObject Explain_Controls_Steering;
        public GameObject Explain_Controls_TrottleAndBrake;
        public GameObject Explain_Controls_End;
        public GameObject ShowTilt;
        public GameObject ShowTouch;
        public GameObject ShowTap;
        public GameObject Show_ThrottleAndBrake_Control1;
        public GameObject Show_ThrottleAndBrake_Control2;
        public GameObject Show_ThrottleAndBrake_Control3;
        public GameObject Show_ThrottleAndBrake_Control4;
        public Text SteeringExplainLabel;
        public Text ThrottleAndBrakeExplainLabel;
        public Button MetricUnitButton;
        public Button ImperialUnitButton;
        public Color SpeedUnitUsedColor;
        public Color ControlsUsedColor;
        public Button Control1;
        public Button Control2;
        public Button Control3;
        public Button Control4;
        public Button Continue_Start;
        public Button Continue_Metric;
        public Button Continue_Controls;
        public Button Continue_Explain_Nitro;
        public Button Continue_Explain_Controls_Start;
        public Button Continue_Explain_Controls_Steering;
        public Button Continue_Explain_Controls_ThrottleAndBrake;
        public Button Continue_Explain_Controls_End;
        private RaceGameDatabase database;
        /// <summary>
        /// The group OnUpdateCallback writes alpha into. ShowCanvas and HideCanvas set it, and
        /// OnComplete clears it.
        /// </summary>
        private CanvasGroup animatedCanvasGroup;
        /// <summary>
        /// Scheme index 0-3, matching Control1..Control4 in that order and stored in
        /// Global.ControlID.
        /// </summary>
        private int controlID;
        public string ExplainTiltText = "To steer, tilt your screen to the left or to the right.";
        public string ExplainTouchText = "To steer, press the left and right arrow icons.";
        public string ExplainTapTex = "To steer, press on the left and right sides of the screen.";
        public string ExplainTABControl1Text = "To brake press the brake pedal. Your car automatically accelerates.";
        public string ExplainTABControl2Text = "To brake press the brake pedal and to drive press the trottle pedal.";
        public string ExplainTABControl3Text = "To brake press the brake pedal. Your car automatically accelerates.";
        public string ExplainTABControl4Text = "To brake press these brakes pedal. Your car automatically accelerates.";
        private Color defaultColor = Color.white;
        /// <summary>
        /// Captured from Control1 in Awake before any recolouring, and used as the unselected
        /// colour for all four control buttons.
        /// </summary>
        private Color defaultColorOfControl;

        private void Awake()
        {
            if (this.database == null)
            {
                // Requires a RaceGameDatabase asset under a Resources folder; its
                // RaceInformation.LevelConfig decides whether the tutorial runs.
                this.database = (RaceGameDatabase) Resources.Load("RaceGameDatabase");
            }
            this.controlID = Global.ControlID;
            this.SetUpButtons();
            // Must come before ChoosedControl, which recolours Control1; reading the colour
            // afterwards could capture the highlight colour instead.
            this.defaultColorOfControl = this.Control1.@image.color;
            // Reapplies the stored scheme: highlights its button and writes the same ID back to
            // Global.
            this.ChoosedControl(this.controlID);
            TorviMex.Core.LevelConfig levelConfig = this.database.RaceInformation.LevelConfig;
            // Example: with Global.TutorialState false and a level named "Tutorial_1", the
            // tutorial runs and the nitro button is hidden. With any name lacking "Tutorial"
            // (Contains is case-sensitive), or with TutorialState true, it is skipped.
            if (!Global.TutorialState && levelConfig.LevelName.Contains("Tutorial"))
            {
                IsInTutorial = true;
                this.SetNitroButtonState(false);
            }
            else
            {
                IsInTutorial = false;
                this.Controls.Init();
                Destroy(base.gameObject);
            }
        }

        private void ChoosControls()
        {
            this.SetPanelState(this.Choose_Controls, true);
            // The stored scheme's button is coloured as the used one when this panel opens.
            this.SetButtonStatesOfControlsButtons();
        }

        private void ChooseMetric()
        {
            this.SetPanelState(this.Choose_SpeedUnit, true);
            // Opening the panel sets the unit to kilometres before the player picks one, so
            // kilometres is what remains if Continue is pressed at once.
            Global.UseKmMetricState = true;
        }

        /// <summary>
        /// Called with 0-3 by the four control buttons and with the stored ID from Awake.
        /// </summary>
        private void ChoosedControl(int id)
        {
            this.controlID = id;
            this.SetButtonStatesOfControlsButtons();
            this.SaveControls();
        }

        /// <summary>
        /// Called with true by the metric button and with false by the imperial button.
        /// </summary>
        private void ChoosedMetric(bool useKM)
        {
            Global.UseKmMetricState = useKM;
            this.SetButtonStatesOfMetricButtons();
        }

        private void CloseChoosedControls()
        {
            this.SetPanelState(this.Choose_Controls, false);
        }

        private void CloseChoosedMetric()
        {
            this.SetPanelState(this.Choose_SpeedUnit, false);
        }

        private void CloseExplainControls()
        {
            this.SetPanelState(this.Explains_Controls, false);
        }

        private void CloseExplainControlsEnd()
        {
            this.SetPanelState(this.Explain_Controls_End, false);
        }

        private void CloseExplainControlsStart()
        {
            this.SetPanelState(this.Explain_Controls_Start, false);
        }

        private void CloseExplainControlsSteering()
        {
            this.SetPanelState(this.Explain_Controls_Steering, false);
        }

        private void CloseExplainControlsThrottleAndBrake()
        {
            this.SetPanelState(this.Explain_Controls_TrottleAndBrake, false);
        }

        private void CloseExplainNitro()
        {
            this.SetPanelState(this.Explains_Nitro, false);
        }

        private void CloseStartScreen()
        {
            this.SetPanelState(this.StartScreen, false);
        }

        private void CloseTutorial()
        {
            this.CloseChoosedControls();
            this.CloseExplainControls();
            this.CloseChoosedMetric();
            this.CloseExplainNitro();
        }

        private void EndTutorial()
        {
            IsInTutorial = false;
        }

        private void ExplainControls()
        {
            this.SetPanelState(this.Explains_Controls, true);
        }

        private void ExplainControlsEnd()
        {
            this.SetPanelState(this.Explain_Controls_End, true);
        }

        private void ExplainControlsStart()
        {
            this.SetPanelState(this.Explain_Controls_Start, true);
        }

        private void ExplainControlsSteering()
        {
            this.SetPanelState(this.Explain_Controls_Steering, true);
        }

        private void ExplainControlsThrottleAndBrake()
        {
            this.SetPanelState(this.Explain_Controls_TrottleAndBrake, true);
        }

        private void ExplainNitro()
        {
            this.SetPanelState(this.Explains_Nitro, true);
            this.SetNitroButtonState(true);
        }

        /// <summary>
        /// Records the group, then starts a one-second LeanTween value tween from 1 to 0 on this
        /// GameObject through SetAlpha.
        /// </summary>
        public void HideCanvas(CanvasGroup canvasGroup)
        {
            this.animatedCanvasGroup = canvasGroup;
            this.SetAlpha(base.gameObject, 1f, 0f, 1f, 0f, LeanTweenType.notUsed, null, null);
        }

        private void HideHud()
        {
            this.HideCanvas(this.Canvas_HUD);
        }

        private void HideTutorial()
        {
            this.HideCanvas(this.Canvas_Tutorial);
        }

        private void LoadControls()
        {
            this.controlID = Global.ControlID;
        }

        /// <summary>
        /// Virtual so a subclass can hook tween completion; it releases the recorded group.
        /// </summary>
        public virtual void OnComplete()
        {
            this.animatedCanvasGroup = null;
        }

        private void OnDisable()
        {
            // Mirrors SetUpButtons button for button.
            this.MetricUnitButton.onClick.RemoveListener(delegate {
                this.ChoosedMetric(true);
            });
            this.ImperialUnitButton.onClick.RemoveListener(delegate {
                this.ChoosedMetric(false);
            });
            this.Control1.onClick.RemoveListener(delegate {
                this.ChoosedControl(0);
            });
            this.Control2.onClick.RemoveListener(delegate {
                this.ChoosedControl(1);
            });
            this.Control3.onClick.RemoveListener(delegate {
                this.ChoosedControl(2);
            });
            this.Control4.onClick.RemoveListener(delegate {
                this.ChoosedControl(3);
            });
            this.Continue_Start.onClick.RemoveListener(delegate {
                this.Save();
            });
            this.Continue_Controls.onClick.RemoveListener(delegate {
                this.Save();
            });
            this.Continue_Metric.onClick.RemoveListener(delegate {
                this.Save();
            });
            this.Continue_Explain_Nitro.onClick.RemoveListener(delegate {
                this.Save();
            });
            this.Continue_Explain_Controls_Start.onClick.RemoveListener(delegate {
                this.Save();
            });
            this.Continue_Explain_Controls_Steering.onClick.RemoveListener(delegate {
                this.Save();
            });
            this.Continue_Explain_Controls_ThrottleAndBrake.onClick.RemoveListener(delegate {
                this.Save();
            });
            this.Continue_Explain_Controls_End.onClick.RemoveListener(delegate {
                this.Save();
            });
        }

        /// <summary>
        /// Writes the tweened value into the recorded group's alpha, and skips the write when no
        /// group is recorded.
        /// </summary>
        public virtual void OnUpdateCallback(float value)
        {
            if (this.animatedCanvasGroup != null)
            {
                this.animatedCanvasGroup.alpha = value;
            }
            Debug.Log("animatedCanvasGroup: " + this.animatedCanvasGroup);
        }

        public void ResumeApp()
        {
            // Restores normal time; PauseApp, reached only through Invoke, sets it to 0.
            this.SetTimeScale(1f);
        }

        private void Save()
        {
            // Every Continue button lands here, and TutorialState alone decides what a click does.
            // Each case closes the visible panel first, then advances the state, so a second click
            // within the Invoke delay acts on the new state.
            switch (this.TutorialState)
            {
                // LIMBO and CLOSES ignore clicks; CLOSES is the terminal state after the nitro
                // step.
                case enTutorialState.LIMBO:
                    break;

                case enTutorialState.START:
                    this.CloseStartScreen();
                    this.TutorialState = enTutorialState.CHOOSE_SPEEDUNIT;
                    // Invoke looks the method up by name after 1 s of scaled time, so renaming
                    // ChooseMetric breaks this without a compile error, and nothing fires while
                    // Time.timeScale is 0.
                    base.Invoke("ChooseMetric", 1f);
                    break;

                case enTutorialState.CHOOSE_SPEEDUNIT:
                    this.CloseChoosedMetric();
                    this.TutorialState = enTutorialState.CHOOSE_CONTROLS;
                    base.Invoke("ChoosControls", 1f);
                    break;

                case enTutorialState.CHOOSE_CONTROLS:
                    this.CloseChoosedControls();
                    // Timing: the Explains_Controls container opens at 1 s and its START subpanel
                    // at 1.2 s, so the container is always open first.
                    this.TutorialState = enTutorialState.EXPLAINS_CONTROLS;
                    // The background stays hidden from this step on.
                    this.SetBackgroundState(false);
                    base.Invoke("ExplainControls", 1f);
                    base.Invoke("ExplainControlsStart", 1.2f);
                    // Set at once, not when the panel opens, so the next Continue is handled by
                    // the START branch below.
                    this.ExplainControlsState = enExplainControlsState.START;
                    // Sets Time.timeScale to 1 from this step on.
                    this.ResumeApp();
                    break;

                case enTutorialState.EXPLAINS_CONTROLS:
                    switch (this.ExplainControlsState)
                    {
                        case enExplainControlsState.LIMBO:
                            break;

                        case enExplainControlsState.START:
                            this.CloseExplainControlsStart();
                            this.ExplainControlsState = enExplainControlsState.Explain_Steering;
                            base.Invoke("ExplainControlsSteering", 1f);
                            // Schemes 0 and 1 share the tilt panel and text, 2 shows touch arrows
                            // and 3 shows tap. Any other ID shows no steering panel and leaves the
                            // label unchanged.
                            switch (this.controlID)
                            {
                                case 0:
                                    this.SetPanelState(this.ShowTilt, true);
                                    this.SteeringExplainLabel.text = this.ExplainTiltText;
                                    break;

                                case 1:
                                    this.SetPanelState(this.ShowTilt, true);
                                    this.SteeringExplainLabel.text = this.ExplainTiltText;
                                    break;

                                case 2:
                                    this.SetPanelState(this.ShowTouch, true);
                                    this.SteeringExplainLabel.text = this.ExplainTouchText;
                                    break;

                                case 3:
                                    this.SetPanelState(this.ShowTap, true);
                                    this.SteeringExplainLabel.text = this.ExplainTapTex;
                                    break;
                            }
                            break;

                        case enExplainControlsState.Explain_Steering:
                            this.CloseExplainControlsSteering();
                            this.ExplainControlsState = enExplainControlsState.Explain_ThrottleAndBrake;
                            base.Invoke("ExplainControlsThrottleAndBrake", 1f);
                            // Each scheme has its own throttle-and-brake panel and label text. An
                            // ID outside 0-3 shows none and leaves the label unchanged.
                            switch (this.controlID)
                            {
                                case 0:
                                    this.SetPanelState(this.Show_ThrottleAndBrake_Control1, true);
                                    this.ThrottleAndBrakeExplainLabel.text = this.ExplainTABControl1Text;
                                    break;

                                case 1:
                                    this.SetPanelState(this.Show_ThrottleAndBrake_Control2, true);
                                    this.ThrottleAndBrakeExplainLabel.text = this.ExplainTABControl2Text;
                                    break;

                                case 2:
                                    this.SetPanelState(this.Show_ThrottleAndBrake_Control3, true);
                                    this.ThrottleAndBrakeExplainLabel.text = this.ExplainTABControl3Text;
                                    break;

                                case 3:
                                    this.SetPanelState(this.Show_ThrottleAndBrake_Control4, true);
                                    this.ThrottleAndBrakeExplainLabel.text = this.ExplainTABControl4Text;
                                    break;
                            }
                            break;

                        case enExplainControlsState.Explain_ThrottleAndBrake:
                            this.CloseExplainControlsThrottleAndBrake();
                            this.ExplainControlsState = enExplainControlsState.End;
                            base.Invoke("ExplainControlsEnd", 1f);
                            break;

                        case enExplainControlsState.End:
                            this.CloseExplainControlsEnd();
                            this.CloseExplainControls();
                            // The HUD becomes visible and clickable, and Controls.Init runs only
                            // here in the tutorial path; the null check lets a scene run without
                            // Controls.
                            this.SetCanvasGroupState(this.Canvas_HUD, true);
                            IsInTutorial = false;
                            if (this.Controls != null)
                            {
                                this.Controls.Init();
                            }
                            this.TutorialState = enTutorialState.EXPLAINS_NITRO;
                            // After 10 s of scaled time the nitro panel opens and the nitro button
                            // is enabled. 0.2 s later PauseApp sets timeScale to 0, freezing play
                            // until the nitro Continue calls ResumeApp.
                            base.Invoke("ExplainNitro", 10f);
                            base.Invoke("PauseApp", 10.2f);
                            break;

                        default:
                            break;
                    }
                    break;

                case enTutorialState.EXPLAINS_NITRO:
                    this.CloseExplainNitro();
                    this.TutorialState = enTutorialState.CLOSES;
                    // Hides the whole tutorial canvas at once. The object is not destroyed, so
                    // later clicks fall into the CLOSES case.
                    this.SetCanvasGroupState(this.Canvas_Tutorial, false);
                    this.ResumeApp();
                    break;

                case enTutorialState.CLOSES:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Gives exactly one of the four control buttons ControlsUsedColor and the captured default
        /// to the rest. An ID outside 0-3 leaves all colours unchanged.
        /// </summary>
        public void SetButtonStatesOfControlsButtons()
        {
            switch (this.controlID)
            {
                case 0:
                    this.SetButtonColor(this.Control1.@image, this.ControlsUsedColor);
                    this.SetButtonColor(this.Control2.@image, this.defaultColorOfControl);
                    this.SetButtonColor(this.Control3.@image, this.defaultColorOfControl);
                    this.SetButtonColor(this.Control4.@image, this.defaultColorOfControl);
                    break;

                case 1:
                    this.SetButtonColor(this.Control1.@image, this.defaultColorOfControl);
                    this.SetButtonColor(this.Control2.@image, this.ControlsUsedColor);
                    this.SetButtonColor(this.Control3.@image, this.defaultColorOfControl);
                    this.SetButtonColor(this.Control4.@image, this.defaultColorOfControl);
                    break;

                case 2:
                    this.SetButtonColor(this.Control1.@image, this.defaultColorOfControl);
                    this.SetButtonColor(this.Control2.@image, this.defaultColorOfControl);
                    this.SetButtonColor(this.Control3.@image, this.ControlsUsedColor);
                    this.SetButtonColor(this.Control4.@image, this.defaultColorOfControl);
                    break;

                case 3:
                    this.SetButtonColor(this.Control1.@image, this.defaultColorOfControl);
                    this.SetButtonColor(this.Control2.@image, this.defaultColorOfControl);
                    this.SetButtonColor(this.Control3.@image, this.defaultColorOfControl);
                    this.SetButtonColor(this.Control4.@image, this.ControlsUsedColor);
                    break;
            }
        }

        private void SetButtonColor(Image image, Color color)
        {
            image.color = color;
        }

        /// <summary>
        /// The button matching Global.UseKmMetricState gets SpeedUnitUsedColor and the other gets
        /// plain white, unlike the control buttons, which get their captured colour.
        /// </summary>
        private void SetButtonStatesOfMetricButtons()
        {
            Debug.Log("Do this --- ");
            if (Global.UseKmMetricState)
            {
                this.SetButtonColor(this.MetricUnitButton.@image, this.SpeedUnitUsedColor);
                this.SetButtonColor(this.ImperialUnitButton.@image, this.defaultColor);
            }
            else
            {
                this.SetButtonColor(this.ImperialUnitButton.@image, this.SpeedUnitUsedColor);
                this.SetButtonColor(this.MetricUnitButton.@image, this.defaultColor);
            }
        }

        /// <summary>
        /// Hard switch with no tween: alpha 1 and interactive, or alpha 0 with raycasts passing
        /// through.
        /// </summary>
        public void SetCanvasGroupState(CanvasGroup canvasGroup, bool state)
        {
            canvasGroup.interactable = state;
            canvasGroup.alpha = state ? 1f : 0f;
            canvasGroup.blocksRaycasts = state;
        }

        /// <summary>
        /// Tolerates an unassigned nitro button.
        /// </summary>
        private void SetNitroButtonState(bool state)
        {
            if (this.NitroButton != null)
            {
                this.NitroButton.SetActive(state);
            }
        }

        private void SetPanelState(GameObject go, bool state)
        {
            go.SetActive(state);
        }

        private void SetTimeScale(float value)
        {
            Time.timeScale = value;
        }

        /// <summary>
        /// The Continue buttons carry no step information; all of them call Save.
        /// </summary>
        private void SetUpButtons()
        {
            this.MetricUnitButton.onClick.AddListener(delegate {
                this.ChoosedMetric(true);
            });
            this.ImperialUnitButton.onClick.AddListener(delegate {
                this.ChoosedMetric(false);
            });
            this.Control1.onClick.AddListener(delegate {
                this.ChoosedControl(0);
            });
            this.Control2.onClick.AddListener(delegate {
                this.ChoosedControl(1);
            });
            this.Control3.onClick.AddListener(delegate {
                this.ChoosedControl(2);
            });
            this.Control4.onClick.AddListener(delegate {
                this.ChoosedControl(3);
            });
            this.Continue_Start.onClick.AddListener(delegate {
                this.Save();
            });
            this.Continue_Controls.onClick.AddListener(delegate {
                this.Save();
            });
            this.Continue_Metric.onClick.AddListener(delegate {
                this.Save();
            });
            this.Continue_Explain_Nitro.onClick.AddListener(delegate {
                this.Save();
            });
            this.Continue_Explain_Controls_Start.onClick.AddListener(delegate {
                this.Save();
            });
            this.Continue_Explain_Controls_Steering.onClick.AddListener(delegate {
                this.Save();
            });
            this.Continue_Explain_Controls_ThrottleAndBrake.onClick.AddListener(delegate {
                this.Save();
            });
            this.Continue_Explain_Controls_End.onClick.AddListener(delegate {
                this.Save();
            });
        }

        /// <summary>
        /// LeanTween.value animates a float from fromValue to toValue over fadeTime seconds,
        /// reporting each value to onUpdateCallback and calling onCompleteCallback at the end,
        /// after the optional delay and ease.
        /// </summary>
        private void SetAlpha(GameObject target, float fromValue, float toValue, float fadeTime, float delay = 0f, LeanTweenType tweenType = LeanTweenType.notUsed, Action onCompleteCallback = null, Action<float> onUpdateCallback = null)
        {
            LeanTween.value(target, onUpdateCallback, fromValue, toValue, fadeTime).setDelay(delay).setEase(tweenType).setOnComplete(onCompleteCallback);
        }

        public void ShowCanvas(CanvasGroup canvasGroup)
        {
            this.animatedCanvasGroup = canvasGroup;
            // Same as HideCanvas but tweens from 0 to 1.
            this.SetAlpha(base.gameObject, 0f, 1f, 1f, 0f, LeanTweenType.notUsed, null, null);
        }

        private void ShowHud()
        {
            this.ShowCanvas(this.Canvas_HUD);
        }

        private void ShowTutorial()
        {
            this.ShowCanvas(this.Canvas_Tutorial);
        }

        private void Start()
        {
            // Hides the HUD until the controls explanation ends, shows the tutorial canvas and
            // opens the first step.
            this.SetCanvasGroupState(this.Canvas_HUD, false);
            this.SetCanvasGroupState(this.Canvas_Tutorial, true);
            this.TutorialState = enTutorialState.START;
            this.SetPanelState(this.StartScreen, true);
        }

        private void PauseApp()
        {
            this.SetTimeScale(0f);
        }

        private void SetBackgroundState(bool state)
        {
            if (this.BackGround != null)
            {
                this.BackGround.SetActive(state);
            }
        }

        private void SaveControls()
        {
            // Writes on every scheme click, not only on Continue.
            Global.ControlID = this.controlID;
        }

        /// <summary>
        /// Substeps used only while TutorialState is EXPLAINS_CONTROLS; LIMBO is the default value
        /// before Save sets START.
        /// </summary>
        public enum enExplainControlsState
        {
            LIMBO,
            START,
            Explain_Steering,
            Explain_ThrottleAndBrake,
            End
        }

        /// <summary>
        /// Save advances these in declaration order: START, CHOOSE_SPEEDUNIT, CHOOSE_CONTROLS,
        /// EXPLAINS_CONTROLS, EXPLAINS_NITRO, CLOSES. LIMBO is the enum default.
        /// </summary>
        public enum enTutorialState
        {
            LIMBO,
            START,
            CHOOSE_SPEEDUNIT,
            CHOOSE_CONTROLS,
            EXPLAINS_CONTROLS,
            EXPLAINS_NITRO,
            CLOSES
        }
    }
}
