/*
 * Plays the tutorial level's first race through scripts built from ToSteering and ToRace and
 * checks its pages, the stored unit and control scheme, the held-back race start and the nitro
 * hint pause. The tutorial state lives in the static RaceTutorial.IsInTutorial, so Dispose clears
 * it after each test; xUnit creates a new instance per test and disposes it afterwards. One test
 * drives the pages with Click and checks Race_Manager and Time.timeScale between steps.
 */
using System;
using RacingGameKit;
using UnityEngine;
using UnityEngine.UI;
using VELVADOR.NFS;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The first race on the tutorial level: its steps, the unit and scheme it stores, the race start
    /// it holds back and the nitro hint that pauses the game.
    /// </summary>
    public class TutorialTests : GameTest, IDisposable
    {
        /// <summary>From the garage to the tutorial's steering page, with the unit and scheme chosen.</summary>
        private static string ToSteering(string unit, string scheme)
        {
            // Each page's OK is followed by a 1.5-second wait, which the tests rely on to let the
            // next page appear before it is clicked.
            return "click Race\nclick City\nclick Play1\nwait 1\nclick WelcomeOk\nwait 1.5\nclick " + unit + "\nclick UnitsOk\nwait 1.5\nclick "
                + scheme + "\nclick SchemeOk\nwait 1.5\nclick IntroOk\nwait 1.5\n";
        }

        /// <summary>
        /// Continues from the steering page through the pedals and ready pages, which hands the
        /// race over.
        /// </summary>
        private const string ToRace = "click SteeringOk\nwait 1.5\nclick PedalsOk\nwait 1.5\nclick ReadyOk\n";

        public void Dispose()
        {
            // A test that stops inside the tutorial must not hold back the next test's race.
            RaceTutorial.IsInTutorial = false;
        }

        [Fact]
        public void FirstTutorialRaceTeachesEachStepThenRaces_AndALaterRaceHasNoTutorial()
        {
            // The first race waits 11 seconds for the nitro hint, then the script goes to the menu
            // and plays the same level a second time.
            string output = Play(ToSteering("Miles", "Tap") + ToRace + "wait 11\nclick NitroTipOk\nwait 40\n"
                + "click Menu\nwait 3\nclick Race\nclick City\nclick Play1\nwait 40\nprefs\n");

            // Splitting at the last race scene separates the tutorial race from the later one.
            int later = output.LastIndexOf("scene: Race");
            string first = output.Substring(0, later);
            foreach (string text in new[] { "WelcomeText:", "UnitsText:", "SchemeText:", "IntroText:", "SteeringText: To steer, press on the left and right sides",
                "PedalsText: To brake press these brakes pedal.", "ReadyText:", "TapLeft: <", " MPH", "NitroTipText:", "Result: Completed", "Menu: Menu" })
            {
                Assert.Contains(text, first);
            }
            // The tutorial race's result screen offers neither Restart nor Continue; only the
            // later race shows Restart.
            Assert.DoesNotContain("\nRestart:", first);
            Assert.DoesNotContain("\nContinue:", first);
            string second = output.Substring(later);
            Assert.DoesNotContain("WelcomeText:", second);
            Assert.Contains("Result: Completed", second);
            Assert.Contains("\nRestart: Restart", second);
            Assert.Contains("TutorialStatePrefix = 1", second);
            // Miles stores the metric flag as 0 and the Tap scheme stores ControlID 3.
            Assert.Contains("UseKmMetricStatePrefix = 0", second);
            Assert.Contains("ControlIDPrefix = 3", second);
        }

        [Theory]
        [InlineData("Tilt", 0, "tilt your screen", "Your car automatically accelerates.", false, false)]
        [InlineData("Pedal", 1, "tilt your screen", "to drive press the trottle pedal.", true, false)]
        [InlineData("Arrows", 2, "press the left and right arrow icons", "Your car automatically accelerates.", false, true)]
        public void EachSchemeIsExplainedAndAppliedWhenTheTutorialHandsOver(string scheme, int id, string steering, string pedals, bool throttle, bool arrows)
        {
            // Km is chosen in each case, so every row expects KM/H.
            string output = Play(ToSteering("Km", scheme) + ToRace + "wait 5\nprefs\n");

            Assert.Contains("SteeringText: To steer, " + steering, output);
            Assert.Contains(pedals, output);
            Assert.Contains(" KM/H", output);
            Assert.Contains("ControlIDPrefix = " + id, output);
            // The Pedal scheme shows a throttle button, the Arrows scheme shows left arrows, and
            // none of the three shows tap zones.
            Assert.Equal(new[] { throttle, arrows, false }, new[] { output.Contains("\nThrottle:"), output.Contains("\nLeft:"), output.Contains("\nTapLeft:") });
        }

        [Fact]
        public void RaceWaitsForTheTutorial_AndTheNitroHintPausesItUntilContinue()
        {
            // Stopping on the steering page: after 20 seconds the race is ready but has not
            // started.
            Play(ToSteering("Km", "Arrows") + "wait 20\n");
            Race_Manager race = UnityEngine.Object.FindObjectOfType<Race_Manager>();
            Assert.True(race.IsRaceReady);
            Assert.False(race.IsRaceStarted);

            Click("SteeringOk");
            Wait(1.5f);
            Click("PedalsOk");
            Wait(1.5f);
            Click("ReadyOk");
            // After ReadyOk, 10.5 seconds brings the nitro hint, which sets the time scale to 0.
            Wait(10.5f);
            Assert.True(race.IsRaceStarted);
            Assert.Equal(0f, Time.timeScale);
            Vector3 paused = race.Player1.transform.position;
            Wait(3f);
            // With time stopped, the player's car does not move over 3 seconds.
            Assert.Equal(paused, race.Player1.transform.position);

            // Continuing restores the time scale to 1, so the car moves again.
            Click("NitroTipOk");
            Wait(1f);
            Assert.Equal(1f, Time.timeScale);
            Assert.NotEqual(paused, race.Player1.transform.position);
        }

        [Fact]
        public void ATutorialLeftMidwayDoesNotHoldBackTheNextRace()
        {
            // The tutorial is left after 2 seconds by loading the menu; the next race must still
            // start.
            Play("click Race\nclick City\nclick Play1\nwait 2\nload Menu2\nclick Race\nclick City\nclick Play2\nwait 8\n");

            Assert.True(UnityEngine.Object.FindObjectOfType<Race_Manager>().IsRaceStarted);
        }

        private static void Click(string name)
        {
            // A frame runs after each click so the UI can react before the next step.
            GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
            Host.Frame();
        }
    }
}
