/*
 * Plays races through the example, mostly reaching City 2 from the garage by ToRace, and checks
 * the printed screens, the stored prefs and the scene objects left once the script ends. Times are
 * game seconds run by wait commands; driving input is given only after a wait of 7 seconds or
 * more, and a race left alone for 40 seconds is expected to reach its summary. Some tests set the
 * control scheme, speed unit, opponent prefabs or level progress before Play, then find racers
 * through Racer_Register, police by object name and health through PlayerHealth.
 */
using System.Linq;
using System.Text.RegularExpressions;
using RacingGameKit;
using TorviMex.Racing;
using UnityEngine;
using UnityStandardAssets.Utility;
using VELVADOR.NFS;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The race and its police, played through the example from the garage menu: the start, driving,
    /// the opponents, the finish and its rewards, the chase, the blockade, the stop sign and busts.
    /// </summary>
    public class RaceJobTests : GameTest
    {
        /// <summary>From the garage to the race of "City 2", the second level of the first group.</summary>
        private const string ToRace = "click Race\nclick City\nclick Play2\n";

        [Fact]
        public void AnUnlockedLevelIsRacedFromTheGarageToTheSummary()
        {
            // Finishing City 2 pays 3000, stored as MoneyPrefix, and unlocks City 3.
            string output = Play("click Race\nclick City\nclick Play2\nwait 40\nscreen\nprefs\n");

            Assert.Contains("Result: Completed", output);
            Assert.Contains("Reward: 3000", output);
            Assert.Contains("MoneyPrefix = 3000", output);
            Assert.Contains("Level_City 3_Unlocked = 1", output);
        }

        private static Racer_Register[] Racers()
        {
            // Every racer in the scene, player and opponents alike.
            return Object.FindObjectsOfType<Racer_Register>();
        }

        private static Transform Player()
        {
            // Single needs exactly one racer marked as the player.
            return Racers().Single(r => r.IsPlayer).transform;
        }

        [Fact]
        public void TheLevelsMapAndDirectionShow_AndEveryCarHoldsStillThroughTheCountdown()
        {
            // 3.5 s covers the countdown and one more second the first standing.
            string output = Play(ToRace + "wait 3.5\nwait 1\n");

            Assert.Contains("LoadingText: Loading...", output);
            Assert.Contains("- LoadingText", output);
            Assert.Contains("Countdown: 3", output);
            Assert.Contains("Countdown: 2", output);
            Assert.Contains("Place: 1/4", output);
            // Only Map0's reversed layout may remain: Map1 and Map0's normal layout are gone.
            Assert.Null(GameObject.Find("Map1"));
            Assert.Null(GameObject.Find("Map0/Normal"));
            // Skip(1) drops the SpawnPoints parent, which GetComponentsInChildren includes; racers
            // sorted by grid index must sit exactly on the grid, one per point.
            Vector3[] grid = GameObject.Find("Map0/Reversed/SpawnPoints").GetComponentsInChildren<Transform>().Skip(1).Select(t => t.position).ToArray();
            Assert.Equal(grid, Racers().Select(r => r.transform.position).OrderBy(p => System.Array.IndexOf(grid, p)));
            // Opponents with SmartAIHelper must be named from the generator's list.
            Assert.All(Racers().Where(r => r.GetComponent<SmartAIHelper>() != null), r => Assert.Contains(r.RacerName, Database.OpponentGenerator.Names));
        }

        [Theory]
        [InlineData(0, "tilt -0.5", true)]
        [InlineData(1, "tilt -0.5", false)]
        [InlineData(1, "press Throttle\ntilt -0.5", true)]
        [InlineData(2, "press Left", true)]
        [InlineData(3, "press TapLeft", true)]
        public void TheSavedSchemesButtonsOrTiltDriveTheCar_AndTheSpeedShowsInTheChosenUnit(int scheme, string drive, bool moves)
        {
            // Scheme and unit are stored before Play so the race reads them; false shows the speed
            // in MPH.
            Global.ControlID = scheme;
            Global.UseKmMetricState = false;

            // Input starts at 7 s and runs 2 s. Per the data: scheme 0 moves by tilt alone, scheme
            // 1 needs Throttle held with the tilt, schemes 2 and 3 move with their Left buttons.
            string output = Play(ToRace + "wait 7\n" + drive + "\nwait 2\nscreen\n");

            // The last MPH reading tells whether the car moved.
            int speed = int.Parse(Regex.Matches(output, @"Speed: (\d+) MPH").Last().Groups[1].Value);
            Assert.Equal(moves, speed > 0);
            // Facing -z, a left turn heads to +x.
            Assert.Equal(moves, Player().position.x > -2f);
        }

        [Fact]
        public void NitroPushesWhileHeld_AndItsBarDrainsAndRefills()
        {
            // Nitro is held for 2 s from 8 s in, then released for 5 s.
            string output = Play(ToRace + "wait 8\npress Nitro\nwait 2\nscreen\nrelease Nitro\nwait 5\n");

            // Output before the first 60% reading is the held period: it must show a full bar and
            // a speed over 120 km/h, and the last reading must be back at 100%.
            string held = output.Substring(0, output.IndexOf("NitroFill: 60%"));
            Assert.Contains("NitroFill: 100%", held);
            Assert.Equal("100", Regex.Matches(output, @"NitroFill: (\d+)%").Last().Groups[1].Value);
            // Without nitro the car makes about 95 km/h by then.
            Assert.True(int.Parse(Regex.Matches(held, @"Speed: (\d+) KM/H").Last().Groups[1].Value) > 120);
        }

        [Fact]
        public void OpponentsDriveTheirWayByTheirDifficulty_AndTheRubberBandHoldsBackThoseFarAhead()
        {
            // Holding the brake keeps the player last while the opponents drive on for 10 s.
            string output = Play(ToRace + "wait 7\npress Brake\nwait 10\n");

            Assert.Contains("Place: 4/4", output);
            CarConfig car = Database.RaceInformation.CurrentCarConfig;
            // Opponents here must all use the Easy factor.
            float factor = Database.OpponentGenerator.DifficultyFactors[(int)OpponentGenerator.OpponentDifficulty.Easy];
            // Skip(1) drops the Waypoints parent.
            Transform[] waypoints = GameObject.Find("Map0/Reversed/Waypoints").GetComponentsInChildren<Transform>().Skip(1).ToArray();
            foreach (Racer_Register ai in Racers().Where(r => !r.IsPlayer))
            {
                SmartAICar smart = ai.GetComponent<SmartAICar>();
                if (smart != null)
                {
                    Assert.True(smart.enabled);
                    Assert.Equal(waypoints, smart.waypoints);
                    // Worked: with upgraded torque T, top speed S and factor f, the AI must get T
                    // × f + 200 torque and S × f + 150 top speed.
                    Assert.Equal(car.CarStatsWithUpgrades.EngineToqrue * factor + 200f, smart.EngineTorque);
                    Assert.Equal(car.CarStatsWithUpgrades.MaxSpeed * factor + 150f, smart.maxSpeed);
                    // Positive drag on an opponent far ahead of the braking player.
                    Assert.True(ai.GetComponent<Rigidbody>().drag > 0f);
                }
                else
                {
                    // Opponents without SmartAICar run through UnityCarBridge on the circuit that
                    // parents the waypoints, and must keep x near 2, to no decimals, and z below
                    // 400.
                    Assert.Same(waypoints[0].parent.GetComponent<WaypointCircuit>(), ai.GetComponent<UnityCarBridge>().circuit);
                    Assert.Equal(2f, ai.transform.position.x, 0);
                    Assert.True(ai.transform.position.z < 400f);
                }
            }
        }

        [Fact]
        public void TheRubberBandLeavesTheCarsOwnDragUnlessFarAhead()
        {
            // Every opponent is the driven AI car, which carries the rubber band.
            Database.OpponentGenerator.Prefabs = new[] { Resources.Load<GameObject>("Opponents/AICar1") };
            // Ten seconds takes the race past the countdown with the AI cars moving.
            Play(ToRace + "wait 10\n");

            // The player catches up with an AI car, which lets go of its limit once in range.
            RubberBand band = Racers().Select(r => r.GetComponent<RubberBand>()).First(b => b != null);
            // Five metres behind the AI car and 0.1 s of frames must put the player in range, and
            // the car's drag must then match its prefab.
            Player().position = band.transform.position - band.transform.forward * 5f;
            Wait(0.1f);
            Assert.True(band.inRange);
            Assert.Equal(Resources.Load<GameObject>("Opponents/AICar1").GetComponent<Rigidbody>().drag, band.GetComponent<Rigidbody>().drag);
        }

        [Fact]
        public void TheBrakePedalAloneReversesAtFullPower()
        {
            // Scheme 1 drives by pedal buttons, so the brake is pressed alone.
            Global.ControlID = 1;

            string output = Play(ToRace + "wait 7\npress Brake\nwait 2\nscreen\n");

            // A third of the brake reverses at about 20 km/h by then.
            Assert.True(int.Parse(Regex.Matches(output, @"Speed: (\d+) KM/H").Last().Groups[1].Value) > 40);
        }

        [Fact]
        public void ACircuitLevelIsRacedAsACircuit()
        {
            // City 3 is unlocked directly so its Play button works.
            Database.GameProgressConfig.Unlock(Database.GameProgressConfig.LevelGroups[0].Levels[2]);

            Play("click Race\nclick City\nclick Play3\nwait 4\n");

            Assert.Equal(RaceTypeEnum.Circuit, Object.FindObjectOfType<Race_Manager>().RaceType);
        }

        [Fact]
        public void ALostRaceFails_PaysTheLeast_AndUnlocksNothing()
        {
            // With scheme 1 and no throttle until 45 s, the player is still last when the race
            // ends.
            Global.ControlID = 1;
            RaceLevelConfig won = Database.GameProgressConfig.LevelGroups[0].Levels[1];
            won.Stars = 3;
            // City 2's 3 stars are stored before the race, so the prefs line can show them after a
            // 0-star result.
            won.Save();

            string output = Play(ToRace + "wait 45\npress Throttle\nwait 20\nscreen\nprefs\n");

            // Fourth place must fail, pay 1000 and leave City 3 locked.
            Assert.Contains("Result: Failed", output);
            Assert.Contains("Position: Postion: 4", output);
            Assert.Contains("Reward: 1000", output);
            Assert.Contains("Star1: 0%", output);
            Assert.Contains("MoneyPrefix = 1000", output);
            Assert.Contains("Level_City 3_Unlocked = 0", output);
            // The summary shows this race's stars; the level keeps its best.
            Assert.Contains("Level_City 2_Stars = 3", output);
        }

        [Fact]
        public void WinningTheGroupsLastLevelPaysItsOneTimeRewardThroughThePopup()
        {
            RaceLevelConfig[] city = Database.GameProgressConfig.LevelGroups[0].Levels;
            // The first two City levels are stored completed with 3 stars and City 3 unlocked, so
            // winning City 3 completes the group with all stars.
            foreach (RaceLevelConfig level in city.Take(2))
            {
                level.Completed = true;
                level.Stars = 3;
                level.Save();
            }
            Database.GameProgressConfig.Unlock(city[2]);

            // Back in the menu, Race brings the popup and Collect pays the bonus; the second Race
            // must not show it again.
            string output = Play("click Race\nclick City\nclick Play3\nwait 40\nscreen\nclick Menu\nwait 2\nclick Race\nwait 1\nclick Collect\nwait 1\nclick Back\nclick Race\nwait 1\nprefs\n");

            Assert.Contains("Level: City", output);
            Assert.Contains("Reward: 3500", output);
            Assert.Contains("Star3: 100%", output);
            Assert.Single(Regex.Matches(output, "AllStarsMessage: Level group completed with all stars! \\+2000"));
            // 3500 for the race plus the 2000 bonus gives 5500, and Harbour 1 opens.
            Assert.Contains("MoneyPrefix = 5500", output);
            Assert.Contains("Level_Harbour 1_Unlocked = 1", output);
        }

        [Fact]
        public void RestartAndContinueRaceAgain_AndMenuGoesBackToTheGarage()
        {
            string output = Play(ToRace + "wait 40\nclick Restart\nwait 40\nclick Continue\nwait 40\nclick Menu\nwait 1\nprefs\n");

            Assert.Equal(3, Regex.Matches(output, "LoadingText: Loading...").Count);
            Assert.Equal(2, Regex.Matches(output, "scene: Menu2").Count);
            Assert.Equal(3, Regex.Matches(output, "Result: Completed").Count);
            // Three completed City 2 races at 3000 each give 9000.
            Assert.Contains("MoneyPrefix = 9000", output);
        }

        [Fact]
        public void AnUnlockReachesTheClassicMenusOpenLevelList()
        {
            // The classic menu's City list is left open while City 3 is unlocked from outside.
            string output = Play("load Menu\nclick City\n");
            Assert.Contains("Play3: Locked", output);

            Database.GameProgressConfig.Unlock(Database.GameProgressConfig.LevelGroups[0].Levels[2]);

            // The open list's Play label must update without being reopened.
            Assert.Equal("Play", GameObject.Find("Play3").GetComponentInChildren<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void PassingTheChaserStartsTheChaseWithLightsAndSiren()
        {
            // Braking from 11 s for 6 s must leave the chaser following the player.
            Play(ToRace + "wait 11\npress Brake\nwait 6\n");

            SmartAICar chaser = GameObject.Find("ChaserPolice").GetComponent<SmartAICar>();
            Assert.True(chaser.FollowTarget);
            Assert.Equal(Player(), chaser.TargetToFollow);
            AudioSource siren = Object.FindObjectOfType<PoliceSound>().GetComponent<AudioSource>();
            Assert.True(siren.isPlaying);
            Assert.InRange(siren.volume, 0.2f, 0.6f);
            // A nonzero yaw on the red light shows it has turned since the chase began.
            Assert.NotEqual(0f, GameObject.Find("ChaserPolice/RedLight").transform.eulerAngles.y);
        }

        [Fact]
        public void TheBlockadeLeavesOnceDrivenThrough()
        {
            // By 16.5 s the player must be below z 150, the blockade gone and the chaser still
            // present.
            Play(ToRace + "wait 16.5\n");

            Assert.True(Player().position.z < 150f);
            Assert.Null(GameObject.Find("BlockadePolice"));
            Assert.NotNull(GameObject.Find("ChaserPolice"));
        }

        [Fact]
        public void TheStopSignsPartsFlyOffAndWowShowsAndGoes()
        {
            // The screen at 12.5 s catches Wow; 4 s more lets it hide and the sign's parts
            // scatter.
            string output = Play(ToRace + "wait 12.5\nscreen\nwait 4\n");

            Assert.Contains("Message: Wow!!!", output);
            Assert.Contains("- Message", output);
            GameObject sign = GameObject.Find("Map0/StopSign");
            Assert.All(sign.GetComponentsInChildren<Rigidbody>(), part =>
            {
                Assert.False(part.isKinematic);
                // Each part must be free of kinematics and over 5 m from the sign.
                Assert.True(Vector3.Distance(part.position, sign.transform.position) > 5f);
            });
        }

        [Fact]
        public void TheFourthHardHitBustsThePlayer()
        {
            // Braking from 11 s leaves 40 s for the chaser's hits; the bust pays 1000, unlocks
            // nothing, empties health and stops the siren.
            string output = Play(ToRace + "wait 11\npress Brake\nwait 40\nscreen\nprefs\n");

            Assert.Contains("Result: Busted", output);
            Assert.Contains("Reward: 1000", output);
            Assert.Contains("Level_City 3_Unlocked = 0", output);
            Assert.Equal(0, PlayerHealth.GetInstance().CurrentHealth);
            Assert.False(Object.FindObjectOfType<PoliceSound>().GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void ABustWhileLeadingCountsAsFourthPlace()
        {
            Play(ToRace + "wait 12\n");
            // At 12 s the player leads the race.
            Assert.Equal(1, Player().GetComponent<Racer_Register>().RacerDetail.RacerStanding);

            for (int i = 0; i < 4; i++)
            {
                // Four direct hits bust the player without any police contact.
                PlayerHealth.GetInstance().HitThePlayer();
            }

            Assert.Equal("Postion: 4", GameObject.Find("Position").GetComponent<UnityEngine.UI.Text>().text);
            // The bust is shown and paid as fourth place, 1000, even from first.
            Assert.Equal(1000, Global.Money);
        }

    }
}
