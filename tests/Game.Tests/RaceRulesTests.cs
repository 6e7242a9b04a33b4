/*
 * Tests race rules by building small scenes through the shared host, advancing whole frames, and
 * asserting on component state. Each test builds its objects inside Host.Build and then drives
 * time with Host.Frame or Wait, so anything placed after a build is seen from the next frame. The
 * race-result test shares the manager, player and summary fields with BuildRace, which must run
 * first to fill them. The nitro, crash and siren tests each build their own object and need no
 * shared state.
 */
using System.Linq;
using RacingGameKit;
using TorviMex.Racing;
using UnityEngine;
using UnityEngine.UI;
using VELVADOR;
using VELVADOR.NFS;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// What happens on the road: nitro, crash damage, the race result with its stars
    /// and reward, and the police siren.
    /// </summary>
    public class RaceRulesTests : GameTest
    {
        /// <summary>
        /// Set by BuildRace and read by the race-result test to move racers onto the finish point.
        /// </summary>
        private Race_Manager raceManager;
        private GameObject player;
        private SummaryScreen summary;

        /// <summary>
        /// Advances the host by the given number of frames, one call at a time. Zero or a negative
        /// count advances nothing.
        /// </summary>
        private static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Host.Frame();
            }
        }

        [Fact]
        public void Nitro_PushesOnlyWhileHeldAndLeft_DrainsAndRefills()
        {
            // Declared outside the build lambda so the component made inside it can be used
            // afterwards.
            NitroBehaviour nitro = null;
            Host.Build(() =>
            {
                nitro = new GameObject("Car").AddComponent<NitroBehaviour>();
                nitro.NitroLevel = 2f;
                nitro.Power = 30f;
                nitro.NitroRefillSpeed = 2f;
            });
            Rigidbody body = nitro.GetComponent<Rigidbody>();

            // From the first assert, 30 held frames use one unit of the two, so the drain is one
            // thirtieth per frame while held.
            nitro.PushedNitroButton();
            Frames(30);
            Assert.Equal(1f, nitro.NitroLeft, 3);
            Assert.True(body.velocity.z > 0f);

            // After release the car is only coasting, so its forward speed must stay where it was.
            nitro.ReleasedNitroButton();
            float coasting = body.velocity.z;
            Frames(10);
            // Ten released frames give back two thirds of a unit, so the level reads 1 + 2/3.
            Assert.Equal(1f + 2f / 3f, nitro.NitroLeft, 3);
            Assert.Equal(coasting, body.velocity.z, 3);

            // At one thirtieth per frame, the 1.667 units left last about 50 frames, so 75 frames
            // run the tank dry before the speed is sampled.
            nitro.PushedNitroButton();
            Frames(75);
            float empty = body.velocity.z;
            Frames(15);
            // An empty tank adds no push even with the button still held, so the speed stays flat
            // over the last 15 frames.
            Assert.Equal(0f, nitro.NitroLeft);
            Assert.Equal(empty, body.velocity.z, 3);
        }

        [Fact]
        public void PlayerHealth_HardCrashesCost25_SoftOnesNothing_AndTheFourthKills()
        {
            PlayerHealth health = null;
            Host.Build(() =>
            {
                GameObject car = new GameObject("Player");
                car.AddComponent<BoxCollider>();
                health = car.AddComponent<PlayerHealth>();
                // With 100 health and a threshold force of 10, the expected numbers are 100 after
                // a soft hit, then 75, 50 and 25.
                health.SetMaxHealth(100);
                health.CollisionForce = 10f;
            });
            int deaths = 0;
            // Counts OnPlayerDied calls, which should fire only once health reaches zero.
            PlayerHealth.GameOverHandler died = () => deaths++;
            PlayerHealth.OnPlayerDied += died;
            try
            {
                // A hit at speed 5, below the force of 10, must leave health at 100.
                Ram(health.gameObject, 5f);
                Assert.Equal(100, health.CurrentHealth);
                for (int i = 0; i < 3; i++)
                {
                    Ram(health.gameObject, 20f);
                }
                Assert.Equal(25, health.CurrentHealth);
                Assert.Equal(0, deaths);

                // The fourth hard hit takes the last 25, bringing health to 0 and raising exactly
                // one death.
                Ram(health.gameObject, 20f);

                Assert.Equal(0, health.CurrentHealth);
                Assert.Equal(1, deaths);
            }
            finally
            {
                // OnPlayerDied is static, so the handler is removed even after a failed assert;
                // otherwise it would keep counting in later tests.
                PlayerHealth.OnPlayerDied -= died;
            }
        }

        /// <summary>Lets a wall moving at speed touch the car for one frame.</summary>
        private static void Ram(GameObject car, float speed)
        {
            GameObject wall = new GameObject("Wall");
            // Placed on the car so the two colliders overlap in the next physics step.
            wall.transform.position = car.transform.position;
            wall.AddComponent<BoxCollider>();
            Rigidbody body = wall.AddComponent<Rigidbody>();
            // Kinematic with a velocity set, so the wall reports a closing speed but is not pushed
            // back by the car.
            body.isKinematic = true;
            body.velocity = new Vector3(0f, 0f, -speed);
            Host.Frame();
            // Deactivated after one frame so the same wall cannot hit the car again.
            wall.SetActive(false);
        }

        /// <summary>
        /// Columns are level group, level index, finish position, stars already stored, stars
        /// expected, result text and money expected. Positions 1, 2 and 3 give 3, 2 and 1 stars;
        /// fourth place gives 0 and fails. The last row shows stored stars are kept when a worse
        /// run fails.
        /// </summary>
        [Theory]
        [InlineData(0, 1, 1, 0, 3, "Completed", 3000)]
        [InlineData(1, 0, 2, 0, 2, "Completed", 3000)]
        [InlineData(1, 0, 3, 0, 1, "Completed", 2000)]
        [InlineData(1, 1, 4, 0, 0, "Failed", 1500)]
        [InlineData(0, 1, 4, 3, 3, "Failed", 1000)]
        public void RaceFinish_StoresTheBestStars_PaysByPosition_AndFillsTheSummary(int group, int index, int position, int storedStars, int stars, string result, int reward)
        {
            RaceLevelConfig level = Database.GameProgressConfig.LevelGroups[group].Levels[index];
            RaceLevelConfig next = Database.GameProgressConfig.NextLevel(level);
            level.Stars = storedStars;
            BuildRace(level);

            // Moves the first position minus one AI cars onto the finish, so the player finishes
            // at the given position.
            foreach (Racer_Register ai in Object.FindObjectsOfType<Racer_Register>().Where(r => !r.IsPlayer).Take(position - 1))
            {
                ai.transform.position = raceManager.FinishPoint.transform.position;
            }
            // A frame between the AI cars and the player makes the AI cars cross first, which sets
            // the player's place.
            Host.Frame();
            player.transform.position = raceManager.FinishPoint.transform.position;
            Host.Frame();

            Assert.Equal(result, summary.ResultText.text);
            Assert.Equal("Postion: " + position, summary.PositionText.text);
            Assert.Equal(reward, Global.Money);
            Assert.Equal(stars, level.Stars);
            // Clearing the stars and calling Load checks that the result was saved and not just
            // held in memory.
            level.Stars = -1;
            level.Load();
            Assert.Equal(stars, level.Stars);
            // A completed level must also unlock the next one; a failed level must leave at least
            // one of these false.
            Assert.Equal(result == "Completed", level.Completed && next.Unlocked);
        }

        /// <summary>
        /// A started race of the level: the player and three AI cars on the grid, the race manager with
        /// RaceUI, and the inactive summary panel with what SummaryScreen needs.
        /// </summary>
        private void BuildRace(RaceLevelConfig level)
        {
            // The level and scene are set before the manager is built.
            Database.RaceInformation.SetLevelConfig(level);
            Database.RaceInformation.SetSceneName("Race");
            GameObject aiPrefab = Host.BuildPrefab(() => new GameObject("AICar"));
            RaceUI raceUI = null;
            Host.Build(() =>
            {
                GameObject managerObject = new GameObject("_RaceManager");
                raceManager = managerObject.AddComponent<Race_Manager>();
                raceUI = managerObject.AddComponent<RaceUI>();
                // A countdown from zero, so StartRace begins the race without waiting.
                raceManager.TimerCountdownFrom = 0;
                // Four racers: the player plus three cars made from the AI prefab, matching the
                // three the result test can move.
                raceManager.RacePlayers = 4;
                raceManager.AIRacerPrefab = new[] { aiPrefab };
                raceManager.FinishPoint = new GameObject("Finish");
                raceManager.FinishPoint.transform.position = new Vector3(0f, 0f, 500f);
                player = new GameObject("Player");
                player.AddComponent<Rigidbody>();
                raceManager.Player1 = player;
                raceUI.CountdownText = NewText("Countdown");
                raceUI.SpeedText = NewText("Speed");
                raceUI.PositionText = NewText("Position");

                raceUI.SummaryPanel = new GameObject("Summary");
                // Kept inactive so the summary only appears when the race ends.
                raceUI.SummaryPanel.SetActive(false);
                summary = raceUI.SummaryPanel.AddComponent<SummaryScreen>();
                raceUI.Summary = summary;
                summary.LevelNameText = NewText("LevelName");
                summary.ResultText = NewText("Result");
                summary.RewardText = NewText("Reward");
                summary.PositionText = NewText("SummaryPosition");
                summary.TimeText = NewText("Time");
                summary.analitics = new GameObject("Analytics").AddComponent<AnaliticsBehaviour>();
                summary.SuperSonic = new GameObject("SuperSonic").AddComponent<SuperSonicBehaviour>();
                summary.ContinueButton = new GameObject("Continue");
                summary.RestartButton = new GameObject("Restart");
                summary.CanUpgradeImage = new GameObject("CanUpgrade");
                summary.CanBuyCarImage = new GameObject("CanBuyCar");
                summary.DoubleRewardGO = new GameObject("DoubleReward");
                summary.StarFill1 = new GameObject("Star1").AddComponent<Image>();
                summary.StarFill2 = new GameObject("Star2").AddComponent<Image>();
                summary.StarFill3 = new GameObject("Star3").AddComponent<Image>();
            });
            // InitRace runs before the speed display gets its rigidbody, and StartRace runs last.
            raceManager.InitRace();
            raceUI.SetPlayerRigidbody(player.GetComponent<Rigidbody>());
            raceManager.StartRace();
        }

        private static Text NewText(string name)
        {
            return new GameObject(name).AddComponent<Text>();
        }

        /// <summary>
        /// Columns are the distance of the near police car and the volume expected. Closer cars are
        /// louder: 2 gives 0.6, 4 gives 0.5, and 20 gives 0.2.
        /// </summary>
        [Theory]
        [InlineData(4f, 0.5f)]
        [InlineData(2f, 0.6f)]
        [InlineData(20f, 0.2f)]
        public void PoliceSound_VolumeFollowsTheNearestPoliceCar(float distance, float volume)
        {
            PoliceSound siren = null;
            Host.Build(() =>
            {
                // A race manager is placed in the scene alongside the siren.
                new GameObject("_RaceManager").AddComponent<Race_Manager>();
                siren = new GameObject("Siren").AddComponent<PoliceSound>();
            });
            GameObject car = new GameObject("Player");
            GameObject near = new GameObject("Police1");
            GameObject far = new GameObject("Police2");
            near.transform.position = new Vector3(distance, 0f, 0f);
            // The far car sits at 50 and is added first, so the volume must come from the nearest
            // car and not from the order of adding.
            far.transform.position = new Vector3(0f, 0f, 50f);
            siren.SetPlayer(car.transform);
            siren.AddPolice(far.transform);
            siren.AddPolice(near.transform);

            // Two seconds let the siren start and settle on its volume.
            Wait(2f);

            AudioSource source = siren.GetComponent<AudioSource>();
            Assert.True(source.isPlaying);
            Assert.Equal(volume, source.volume, 3);
        }
    }
}
