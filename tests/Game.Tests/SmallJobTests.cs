/*
 * Drives the example game through short command scripts and checks its output dump, its log and
 * the live Unity objects for sound, the menu timer, car parts, pop-ups, the queue, the two-player
 * race, the radar and menu buttons. Other tests build a few components directly inside Host.Build
 * and step frames with Host.Frame, reaching private fields through reflection where the components
 * keep them hidden. Tests that run a second launch call Host.Reset between the two Play calls, so
 * the second script starts on a fresh scene with only the player prefs carried over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using RacingGameKit;
using UnityEngine;
using UnityEngine.UI;
using VELVADOR.NFS;
using VELVADOR.RGK;
using WelbeVel.Events;
using WelbeVel.UI;
using WelbeVel.UI.Notifications;
using WelbeVel.UI.Unity;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The smaller jobs played through the example (sound, timer, car parts, pop-ups, queue,
    /// two-player race, radar, UI controls) and the rules of engine sound, pop-ups, radar and
    /// toggles.
    /// </summary>
    public class SmallJobTests : GameTest
    {
        /// <summary>Plays the example as Play does, and returns the game's log lines too.</summary>
        private static string Play(string commands, out string log)
        {
            // The lambda assigns the captured local, so the script's output comes back through the
            // return value while Logged's result becomes the log.
            string output = null;
            log = Logged(() => output = Play(commands));
            return output;
        }

        /// <summary>
        /// Single throws unless exactly one live object of the type exists, so each lookup also
        /// checks that the scene holds no duplicates.
        /// </summary>
        private static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectsOfType<T>().Single();
        }

        [Fact]
        public void SoundStartsOn_AndTheSwitchesKeepTheirChoiceAcrossLaunches()
        {
            // The script dumps prefs before and after the switches, so the output holds both the
            // first-launch value 1 and the value 0 set by the Sound click; the music switch is
            // clicked twice and ends at 0.
            string output = Play("prefs\nclick Settings\nclick Sound\nclick MusicSwitch\nclick MusicSwitch\nprefs\n", out string log);
            Assert.Contains("SoundStatePrefix = 1", output);
            Assert.Contains("SoundStatePrefix = 0", output);
            Assert.Contains("MusicState = 0", output);
            // The log's volume lines are expected in order: 0.6 while sound is on, then 0 once it
            // is switched off.
            Assert.Equal(new[] { "0.6", "0" }, Regex.Matches(log, @"Audio Volume: ([\d.]+)").Select(m => m.Groups[1].Value));

            // The next launch: sound stays paused, the one music player is kept across scenes, silent.
            Host.Reset();
            // The saved choice must survive loading two scenes in a row: sound stays paused and a
            // single music player still exists.
            Play("load Menu\nload Menu2\n");
            Assert.True(AudioListener.pause);
            // Find's Single fails if a second music player appeared after the scene change.
            AudioSource music = Find<CarAudio>().GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            Assert.Equal(0f, music.volume);
            Assert.True(music.loop);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheMusicChoiceTurnsTheEngineSoundOnOrOffInTheRace(bool musicOn)
        {
            // Only the musicOn case opens Settings and flips the music switch before the race;
            // wait 8 lets the race run long enough for the engine sound to update.
            Play((musicOn ? "click Settings\nclick MusicSwitch\nclick Back\n" : "") + "click Race\nclick City\nclick Play2\nwait 8\n");

            // Engine channels are the AudioSources whose names start with audio_channel; the
            // turbo, backfire and nitro sources are left out.
            AudioSource[] engine = Find<AdvancedAudio>().GetComponentsInChildren<AudioSource>().Where(s => s.name.StartsWith("audio_channel")).ToArray();
            Assert.Equal(musicOn, engine.Any(s => s.volume > 0f));
            Assert.Contains(GameObject.Find("PoliceSound").GetComponent<AudioSource>(), Find<SceneAudio>().AllAudio);
        }

        [Fact]
        public void TheMenuTimerFillsSavesWhenLeftAndResumes()
        {
            // Wait 4 then leaving the menu saves the counter; coming back and waiting 7 more
            // brings the total to 11 seconds, past the 10-second total, so the fill reaches 100%.
            string output = Play("wait 4\nload Menu\nprefs\nload Menu2\nwait 7\nprefs\n", out string log);

            // 4 of the 10 seconds elapsed gives 4 / 10 = 40%.
            Assert.Contains("TimerFill: 40%", output);
            Assert.Contains("CounterPrefix_1 = 4.0", output);
            Assert.Contains("TotalTimePrefix_1 = 10", output);
            // The counter key appears in only one of the two prefs dumps.
            Assert.Single(Regex.Matches(output, "CounterPrefix_1"));
            Assert.Contains("TimerFill: 100%", output);

            // The finished timer does not start again when its object is switched off and on.
            GameObject timer = Find<VELVADOR.NFS.Timer>().gameObject;
            // Logged output is appended so the ready message is counted across the whole run,
            // including the off-and-on toggle.
            log += Logged(() =>
            {
                timer.SetActive(false);
                timer.SetActive(true);
                Wait(1f);
            });
            Assert.Single(Regex.Matches(log, "Timer Ready!"));
        }

        [Fact]
        public void CarsShowOnePartOfEachKind_ThePlayersAsSaved_OpponentsLeaveTheChoicesAlone()
        {
            // The saved player choices are set before launch; the opponents' set-up must leave
            // them unchanged, and ExhaustsIndex must stay at its default 0.
            PlayerPrefs.SetInt("NeonIndex", 2);
            PlayerPrefs.SetInt("RimsIndex", 4);
            string output = Play("click Race\nclick City\nclick Play2\nwait 3\nprefs\n");

            Assert.Contains("NeonIndex = 2", output);
            Assert.Contains("RimsIndex = 4", output);
            Assert.Contains("ExhaustsIndex = 0", output);
            VisualUpgrade[] cars = UnityEngine.Object.FindObjectsOfType<VisualUpgrade>();
            // Four cars are expected in the City race: the player's and three opponents.
            Assert.Equal(4, cars.Length);
            foreach (VisualUpgrade car in cars)
            {
                // For neon, tires and rims one slot holds several pieces, so a choice counts as
                // shown only when every piece in it is active.
                Assert.Single(car.Neon, n => n.NeonGO.All(g => g.activeSelf));
                Assert.Single(car.Exhausts, g => g.activeSelf);
                Assert.Single(car.Spoilers, g => g.activeSelf);
                Assert.Single(car.Tires, t => t.TireGO.All(g => g.activeSelf));
                Assert.Single(car.Rims, r => r.RimsGO.All(g => g.activeSelf));
            }
            // InRace marks the player's car; its neon slot 2 and rims slot 4 match the prefs set
            // above.
            VisualUpgrade player = cars.Single(c => c.InRace);
            Assert.True(player.Neon[2].NeonGO[0].activeSelf && player.Rims[4].RimsGO[0].activeSelf);
        }

        [Fact]
        public void ACarWithFewerPartsThanItsSlotsShowsTheChosenOnes()
        {
            VisualUpgrade car = null;
            // The parts are added as children of the parent objects before SetAllObjects, which
            // reads the slots from those children.
            string log = Logged(() => Host.Build(() =>
            {
                car = new GameObject("Car").AddComponent<VisualUpgrade>();
                car.InGarage = true;
                car.Parent_Neon = new GameObject("Neon");
                car.Parent_Exhaust = new GameObject("Exhausts");
                // Two neon pieces and one exhaust piece are created, fewer than the slots
                // SetAllObjects fills, and both setters are then called with index 2.
                foreach (string part in new[] { "Neon_Red", "Neon_Red", "Side_Exhaust" })
                    new GameObject(part).transform.parent = (part == "Side_Exhaust" ? car.Parent_Exhaust : car.Parent_Neon).transform;
                car.SetAllObjects();
            }));
            log += Logged(() =>
            {
                car.SetNeon(2);
                car.SetExhausts(2);
            });

            // Selecting index 2 on these short lists must not throw; any exception would show in
            // the log.
            Assert.DoesNotContain("Exception", log);
            Assert.All(car.Neon[2].NeonGO.Take(2), piece => Assert.True(piece.activeSelf));
            Assert.True(car.Exhausts[2].activeSelf);
        }

        [Fact]
        public void PopUpsShowOnTheirNotification_AndTheRaceMessageFadesInAndOut()
        {
            // Escape opens the quit pop-up and No closes it; the race then runs 13.5 seconds to
            // its message and 2 more for it to leave.
            string output = Play("key Escape\nclick No\nclick Race\nclick City\nclick Play2\nwait 13.5\nwait 2\n");

            Assert.Contains("QuitMessage: Leave the game?", output);
            // The output lines beginning with "- " are what these assertions take as each pop-up
            // going away.
            Assert.Contains("- QuitMessage", output);
            Assert.Contains("Message: Wow!!!", output);
            Assert.Contains("- Message", output);
        }

        [Fact]
        public void TheQueueRunsItsItemsOneAfterAnother()
        {
            Play("load Queue\nwait 4\n", out string log);

            // The regex keeps two words before the exclamation mark, so each entry is an item name
            // and its phase.
            string[] items = Regex.Matches(log, @"Item: (\w+ \w+)!").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(new[] { "First Started", "First Ended", "Second Started", "Second Ended", "Third Started", "Third Ended" }, items);
        }

        [Fact]
        public void TheTwoPlayerRaceShowsCountdownWindowsWrongWayAndResults()
        {
            // Wait 3.2 passes the countdown; holding Left2 for 3.5 seconds while throttling turns
            // player 2 around so the Wrong Way message shows.
            string output = Play("load RaceSplit\nscreen\nwait 3.2\nscreen\npress Throttle1\npress Throttle2\nwait 2\n"
                + "press Left2\nwait 3.5\nrelease Left2\nscreen\nwait 20\nscreen\n");

            Assert.Contains("gui: Ready!", output);
            Assert.Contains("gui: GO!", output);
            Assert.Contains("gui: 2/2", output);
            Assert.Contains("gui: Wrong Way!", output);
            Assert.Contains("gui: RACE RESULTS", output);
            // The results row for player 1 is followed by a time of two digits, two digits and one
            // digit.
            Assert.Matches(@"gui: Player 1\s+gui: \[\d\d:\d\d:\d - \]", output);

            // Player 2, starting first, finishes first and heads the results.
            Host.Reset();
            // Player 2 throttles 3 seconds before player 1, so player 2 should finish ahead.
            output = Play("load RaceSplit\nwait 3.2\npress Throttle2\nwait 3\npress Throttle1\nwait 25\nscreen\n");
            // The two lines between the player name and the next place are the row's remaining
            // cells.
            Assert.Matches(@"gui: 1\.\s+gui: Player 2\s+(gui: .*\s+){2}gui: 2\.\s+gui: Player 1", output);
        }

        [Fact]
        public void TheTwoPlayerScreenDrawsEachPlayerOnceThereIsOne()
        {
            Race_Manager manager = null;
            Host.Build(() =>
            {
                // The manager is named _RaceManager and is given only Player1 before InitRace, so
                // the split-screen UI must draw with one racer.
                manager = new GameObject("_RaceManager").AddComponent<Race_Manager>();
                manager.gameObject.AddComponent<RaceUI_SplitScreen>();
                manager.Player1 = new GameObject("Player1");
                manager.InitRace();
            });
            string log = Logged(() => Wait(0.2f));
            // Player 2 comes later, and without a Racer_Register.
            manager.Player2 = new GameObject("Player2");
            // The extra frames after Player2 is set must not throw even though that object has no
            // Racer_Register.
            log += Logged(() => Wait(0.2f));

            Assert.DoesNotContain("Exception", log);
            // One racer gives the lap-style text 1/1 in the drawn GUI.
            Assert.Contains("1/1", GUI.Drawn);
        }

        [Fact]
        public void TheRadarShowsNearCars_AndTheMapCameraKeepsOverItsTarget()
        {
            string output = Play("click Race\nclick City\nclick Play2\nwait 5\nscreen\n");

            Assert.Contains("gui: [RadarBG]", output);
            Assert.Contains("gui: [AIBlip]", output);
            // The map camera sits at height 100 directly above the game camera's x and z.
            Vector3 map = GameObject.Find("MapCamera").transform.position, target = GameObject.Find("_GameCamera").transform.position;
            Assert.Equal(new Vector3(target.x, 100f, target.z), map);
        }

        [Fact]
        public void MenuButtonsStepTheCarChooserAroundTheSliderWithinRangeAndGoBack()
        {
            string output = Play("click Next\nclick Next\nclick Next\nclick Settings\nclick VolumeUp\nclick VolumeUp\nclick Back\nclick Settings\n");

            // Three Next clicks go Compact, Coupe, Sport and back to Compact, so the chooser wraps
            // after three cars; the last Compact is read after the Back click.
            Assert.Equal(new[] { "Compact", "Coupe", "Sport", "Compact", "Compact" }, Regex.Matches(output, "CarName: (\\w+)").Select(m => m.Groups[1].Value).ToArray());
            // Settings is opened twice, so its Back button label is shown twice.
            Assert.Equal(2, Regex.Matches(output, "Back: Back").Count);
            // Two VolumeUp clicks leave the slider at 0.2, compared to three decimal places.
            Assert.Equal(0.2f, Find<UnityUISlider>().CurrentValue, 3);
        }

        private static void Set(object target, string field, object value)
        {
            // Only non-public instance fields are searched; a misspelt name makes GetField return
            // null and the call throw.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        private static AdvancedAudio.RPMLevel Level(float low, float high)
        {
            // Each level plays a clip named On plus its lower RPM, so a channel's clip tells which
            // level it belongs to.
            var level = new AdvancedAudio.RPMLevel();
            Set(level, "onSound", new AudioClip { name = "On" + low });
            Set(level, "rpmLow", low);
            Set(level, "rpmHigh", high);
            // Both curves are linear from 0 to 1, so fade and pitch grow in proportion to the
            // RPM's place in the level's range; pitch then spans 1 to 2.
            Set(level, "fadeCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            Set(level, "pitchCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            Set(level, "pitchMin", 1f);
            Set(level, "pitchMax", 2f);
            return level;
        }

        /// <summary>
        /// A car's automatically set up sound with these engine levels and turbo, backfire and nitro
        /// effects; its controller stands still at full throttle.
        /// </summary>
        private static AdvancedAudio EngineSound(params AdvancedAudio.RPMLevel[] levels)
        {
            AdvancedAudio audio = null;
            Host.Build(() =>
            {
                // The sound is added to a car controller because it reads the car's RPM and
                // throttle from that component.
                audio = new GameObject("Car").AddComponent<RCCCarControllerV2>().gameObject.AddComponent<AdvancedAudio>();
                audio.AutomaticSetup = true;
                audio.TurboPopHigh = audio.BackfireShort = audio.Nitro = new AudioClip { name = "Effect" };
                // A flat rev-up curve at 1 keeps the throttle from changing the volume.
                Set(audio, "RevUpVolume", AnimationCurve.Linear(0f, 1f, 1f, 1f));
                Set(audio, "RPMLevels", new List<AdvancedAudio.RPMLevel>(levels));
            });
            RCCCarControllerV2 car = audio.GetComponent<RCCCarControllerV2>();
            // Disabling the controller stops its own updates, so the RPM the test sets stays until
            // the next frame reads it.
            car.enabled = false;
            car.motorInput = 1f;
            return audio;
        }

        [Theory]
        [InlineData(2750f, 0.125f, 1.917f, 0.375f, 1.25f)]
        [InlineData(4000f, 0f, 1.833f, 0.5f, 1.667f)]
        public void EngineLevelsTakePitchFromTheRpmAndCrossFadeWhereTheyOverlap(float rpm, float lowVolume, float lowPitch, float highVolume, float highPitch)
        {
            // The levels overlap between 2000 and 3000 RPM, where the cross-fade happens.
            AdvancedAudio audio = EngineSound(Level(0f, 3000f), Level(2000f, 5000f));
            RCCCarControllerV2 car = audio.GetComponent<RCCCarControllerV2>();
            audio.SetSoundState(true, 1f);
            car.EngineRPM = 2500f;
            // The frame at 2500 RPM sets the starting state, so the second frame shows how the
            // channels change from there.
            Host.Frame();
            car.EngineRPM = rpm;
            Host.Frame();

            AudioSource[] channels = audio.GetComponentsInChildren<AudioSource>().Where(s => s.name.StartsWith("audio_channel")).ToArray();
            Assert.Equal(new[] { "On0", "On2000" }, channels.Select(s => s.clip.name));
            // The expected numbers fit pitch = 1 + (rpm - rpmLow) / range: at 2750, 1 + 2750/3000
            // = 1.917 and 1 + 750/3000 = 1.25; the volumes 0.125 and 0.375 add up to half the set
            // volume. At 4000 the low level is out of range, so it reads 0 whether muted or
            // silent, and keeps the 1.833 pitch from the 2500 frame (1 + 2500/3000).
            Assert.Equal(new[] { lowVolume, lowPitch, highVolume, highPitch }, new[] { channels[0].mute ? 0f : channels[0].volume, channels[0].pitch, channels[1].volume, channels[1].pitch }.Select(v => (float)Math.Round(v, 3)));
        }

        [Fact]
        public void TheEffectSoundsFollowTheSoundSwitch()
        {
            AdvancedAudio audio = EngineSound(Level(0f, 8000f));
            AudioSource[] effects = audio.GetComponentsInChildren<AudioSource>().Where(s => new[] { "audio_turbo", "audio_backfire", "audio_nitro" }.Contains(s.name)).ToArray();
            AudioSource engine = audio.GetComponentsInChildren<AudioSource>().First(s => s.name == "audio_channel1");

            // Switching sound on with 0.6 gives the effects the full 0.6 and the engine channel
            // half of it, 0.3.
            audio.SetSoundState(true, 0.6f);
            Host.Frame();
            Assert.Equal(3, effects.Length);
            Assert.All(effects, s => Assert.Equal(0.6f, s.volume));
            Assert.Equal(0.3f, engine.volume, 3);

            audio.SetSoundState(false, 0.6f);
            Host.Frame();
            Assert.All(effects, s => Assert.Equal(0f, s.volume));
            Assert.Equal(0f, engine.volume);
        }

        [Fact]
        public void APopUpTakesTheMessagesAndButtonActionsItsNotificationCarries()
        {
            BaseModularPanel panel = null;
            Button ok = null;
            Host.Build(() =>
            {
                CanvasGroup group = new GameObject("Popup").AddComponent<CanvasGroup>();
                group.alpha = 0f;
                panel = group.gameObject.AddComponent<BaseModularPanel>();
                panel.PanelID = 6;
                panel.CanvasGroup = group;
                panel.Labels = new[] { group.gameObject.AddComponent<Text>() };
                ok = new GameObject("Ok").AddComponent<Button>();
                ok.gameObject.AddComponent<Text>();
                panel.Buttons = new[] { ok, new GameObject("Cancel").AddComponent<Button>() };
            });
            int runs = 0, laterRuns = 0;
            // ClosePanelAfterAction is set, so clicking the button must both run the action and
            // hide the panel.
            var wrapper = new UnityActionWrapper { Action = () => runs++, ButtonLabel = "Great", ClosePanelAfterAction = true };

            // A notification for ID 7 must leave panel 6 hidden, so panels react only to their own
            // ID.
            EventSystem.Instance.Raise(new NotificationEvent { ID = 7, OverrideValues = true, Messages = new[] { "Other" } });
            Assert.Equal(0f, panel.CanvasGroup.alpha);
            EventSystem.Instance.Raise(new NotificationEvent { ID = 6, OverrideValues = true, Messages = new[] { "Saved!" }, Wrappers = new[] { wrapper } });
            Assert.Equal(1f, panel.CanvasGroup.alpha);
            // The message fills the first label, and the wrapper's label replaces the text on the
            // first button.
            Assert.Equal(new[] { "Saved!", "Great" }, new[] { panel.Labels[0].text, ok.GetComponentInChildren<Text>().text });

            ok.onClick.Invoke();
            Assert.Equal(1, runs);
            Assert.Equal(0f, panel.CanvasGroup.alpha);

            // A later notification's action replaces the earlier one.
            var later = new UnityActionWrapper { Action = () => laterRuns++, ButtonLabel = "Again", ClosePanelAfterAction = true };
            // The later notification carries no messages, only a new wrapper; after the click the
            // first counter stays at 1, so the earlier action is no longer attached.
            EventSystem.Instance.Raise(new NotificationEvent { ID = 6, OverrideValues = true, Wrappers = new[] { later } });
            ok.onClick.Invoke();
            Assert.Equal(new[] { 1, 1 }, new[] { runs, laterRuns });
        }

        [Fact]
        public void TheRadarDrawsOnlyTaggedCarsWithinItsRange()
        {
            Host.Build(() =>
            {
                Radar radar = new GameObject("Radar").AddComponent<Radar>();
                radar.centerObject = new GameObject("Center").transform;
                radar.RadaObjects = new[] { new Radar.RComp { TagName = "AI", OnRadar = new Texture2D(2, 2) { name = "Blip" } } };
                // Cars at 199 and 201 along z bracket the radar's range, so only the nearer one
                // gives a blip.
                foreach (float z in new[] { 199f, 201f })
                    new GameObject("Car") { tag = "AI" }.transform.position = new Vector3(0f, 0f, z);
            });
            Host.Frame();

            Assert.Single(GUI.Drawn, "[Blip]");
        }

        [Fact]
        public void AToggleButtonReachesOnlyTheHandlersOfItsActionAndId()
        {
            UnityUIButton button = null;
            BaseEventHandler[] handlers = null;
            Host.Build(() =>
            {
                button = new GameObject("Toggle").AddComponent<Button>().gameObject.AddComponent<UnityUIButton>();
                button.Action = UIAction.ToggleState;
                button.ToggleStateID = 2;
                // The handlers differ from the button in either ID or action, so only the first
                // matches both.
                handlers = new[] { (UIAction.ToggleState, 2), (UIAction.ToggleState, 3), (UIAction.CustomAction, 2) }.Select(h =>
                {
                    BaseEventHandler handler = new GameObject("Handler").AddComponent<BaseEventHandler>();
                    handler.Action = h.Item1;
                    handler.ID = h.Item2;
                    return handler;
                }).ToArray();
            });

            button.GetComponent<Button>().onClick.Invoke();

            // IsEnabled is read as the toggle's effect, so only the handler with ToggleState and
            // ID 2 has changed.
            Assert.Equal(new[] { true, false, false }, handlers.Select(h => h.IsEnabled));
        }
    }
}
