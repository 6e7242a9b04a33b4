/*
 * Checks how menu buttons move selections and a slider through the UI event system, with every
 * object built inside Host.Build. EventButton gives one button the same ID for each kind of
 * action, so only the action type chooses which listener answers. Clicks invoke the button's
 * onClick without running a frame, and the values are read right afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.UI;
using WelbeVel.UI.Unity;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The menus' rules: selections and steppers moved by button events.
    /// </summary>
    public class UiRulesTests : GameTest
    {
        /// <summary>A UnityUIButton raising the action's event with the ID, as a scene wires it.</summary>
        private static UnityUIButton EventButton(UIAction action, int id)
        {
            var go = new GameObject("Button" + id);
            go.AddComponent<Button>();
            var button = go.AddComponent<UnityUIButton>();
            button.Action = action;
            // All four IDs get the same value, so whichever action is set reaches the listener
            // with that ID.
            button.SelectionID = button.UpDownID = button.PanelID = button.CustomActionID = id;
            return button;
        }

        private static void Click(Component button)
        {
            button.GetComponent<Button>().onClick.Invoke();
        }

        private static BaseSelection Selection(int id, bool loopable)
        {
            var selection = new GameObject("Selection" + id).AddComponent<BaseSelection>();
            selection.SelectionID = id;
            selection.Loopable = loopable;
            // With min 0 and max 5, the expected values show the highest reachable value is 4.
            selection.SetMin(0);
            selection.SetMax(5);
            return selection;
        }

        [Theory]
        [InlineData(false, 0, UISelection.Next, 1, false, 1)]
        [InlineData(false, 3, UISelection.Next, 3, false, 4)]
        [InlineData(true, 3, UISelection.Next, 3, false, 0)]
        [InlineData(false, 0, UISelection.Previous, 1, false, 0)]
        [InlineData(true, 0, UISelection.Previous, 1, false, 4)]
        [InlineData(false, 1, UISelection.Next, 1, true, 4)]
        [InlineData(true, 3, UISelection.Previous, 1, true, 0)]
        public void SelectionOfTheButtonsIdStepsClampsOrWrapsAndGoesToEnd(bool loopable, int start, UISelection direction, int steps, bool toEnd, int expected)
        {
            // The second selection, ID 2, must stay at 0, proving the event reaches only the
            // button's ID.
            BaseSelection selection = null, other = null;
            UnityUIButton button = null;
            Host.Build(() =>
            {
                selection = Selection(1, loopable);
                other = Selection(2, loopable);
                button = EventButton(UIAction.Selection, 1);
            });
            button.SelectionSteps = start;
            // The first click uses the button's default direction to move from 0 to the start
            // value.
            Click(button);

            button.Selection = direction;
            button.SelectionSteps = steps;
            button.SelectionGoToEnd = toEnd;
            Click(button);

            // A clamped selection stops at the end (3 + 3 gives 4), while a looping one that goes
            // past an end lands on the other end (3 + 3 gives 0, 0 - 1 gives 4); with toEnd set,
            // the steps are ignored.
            Assert.Equal(expected, selection.CurrentValue);
            Assert.Equal(0, other.CurrentValue);
        }

        [Fact]
        public void SliderStepsStayWithinTheSliderRange()
        {
            UnityUISlider stepper = null;
            UnityUIButton button = null;
            Host.Build(() =>
            {
                Slider slider = new GameObject("Volume").AddComponent<Slider>();
                slider.minValue = 0.5f;
                slider.maxValue = 2f;
                stepper = slider.gameObject.AddComponent<UnityUISlider>();
                stepper.UpDownID = 3;
                stepper.CurrentValue = 1f;
                button = EventButton(UIAction.UpDown, 3);
                button.UpDownSteps = 0.75f;
            });

            // From 1 with steps of 0.75: 1.75, then 2.5 clamped to the slider's maximum 2.
            Click(button);
            Assert.Equal(1.75f, stepper.CurrentValue, 3);
            Click(button);
            Assert.Equal(2f, stepper.CurrentValue, 3);

            button.UpDown = UIUpDown.Decrement;
            button.UpDownSteps = 1f;
            // Stepping down by 1: 2 to 1, then 0 clamped to the minimum 0.5.
            Click(button);
            Assert.Equal(1f, stepper.CurrentValue, 3);
            Click(button);
            Assert.Equal(0.5f, stepper.CurrentValue, 3);

            button.UpDown = UIUpDown.Increment;
            button.UpDownGoToEnd = true;
            // Going to the end jumps straight to the maximum 2.
            Click(button);
            Assert.Equal(2f, stepper.CurrentValue, 3);
        }

    }
}
