/*
 * Checks the progress rules of RaceGameDatabase directly, without playing the example: unlocking
 * levels and finishing groups, saving and reloading through PlayerPrefs, car locks and the chosen
 * car, opponent generation, the stat conversions and money. The constructor subscribes to the
 * static GameProgress.OnLevelUnlocked and to the first group's OnFullyUnlocked, recording each
 * event into lists the tests compare, and Dispose, which xUnit calls after each test,
 * unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorviMex.Racing;
using UnityEngine;
using UnityEngine.UI;
using VELVADOR.NFS;
using VELVADOR.UI;
using WelbeVel.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Level unlocking, stars, cars, opponents, stat conversion and money, as the menus and the race
    /// summary use them through the RaceGameDatabase.
    /// </summary>
    public class ProgressTests : GameTest, IDisposable
    {
        /// <summary>
        /// Levels reported by OnLevelUnlocked, in the order raised.
        /// </summary>
        private readonly List<RaceLevelConfig> unlocked = new List<RaceLevelConfig>();
        /// <summary>
        /// Each value the first group's OnFullyUnlocked passed on.
        /// </summary>
        private readonly List<bool> fullyUnlocked = new List<bool>();

        public ProgressTests()
        {
            // The event is static, so without the unsubscribe in Dispose this instance's list
            // would keep receiving later tests' unlocks.
            GameProgress.OnLevelUnlocked += unlocked.Add;
            Database.GameProgressConfig.LevelGroups[0].OnFullyUnlocked += fullyUnlocked.Add;
        }

        public void Dispose()
        {
            GameProgress.OnLevelUnlocked -= unlocked.Add;
            Database.GameProgressConfig.LevelGroups[0].OnFullyUnlocked -= fullyUnlocked.Add;
        }

        /// <summary>
        /// Level of the loaded database by group and position, as loaded from the prefs the base
        /// constructor emptied.
        /// </summary>
        private RaceLevelConfig Level(int group, int level)
        {
            return Database.GameProgressConfig.LevelGroups[group].Levels[level];
        }

        [Fact]
        public void UnlockFirstLevel_UnlocksTheTutorialAndTheLevelAfterIt()
        {
            Assert.Contains("Tutorial", Level(0, 0).LevelName);

            // The tutorial and the level after it must both be reported, in that order, and the
            // third level stay locked.
            Database.UnlockFirstLevel();

            Assert.Equal(new[] { Level(0, 0), Level(0, 1) }, unlocked);
            Assert.True(Level(0, 0).Unlocked && Level(0, 1).Unlocked);
            Assert.False(Level(0, 2).Unlocked);
        }

        [Fact]
        public void UnlockNextLevel_FollowsTheGroup_CrossesToTheNextGroup_AndStopsAtTheLast()
        {
            // Each UnlockNextLevel works from the level set in RaceInformation: (0,1) opens (0,2),
            // the group's last level (0,2) opens (1,0), and (1,2) opens nothing, so only two
            // unlocks arrive.
            Database.RaceInformation.SetLevelConfig(Level(0, 1));
            Database.UnlockNextLevel();
            Database.RaceInformation.SetLevelConfig(Level(0, 2));
            Database.UnlockNextLevel();
            Database.RaceInformation.SetLevelConfig(Level(1, 2));
            Database.UnlockNextLevel();

            Assert.Equal(new[] { Level(0, 2), Level(1, 0) }, unlocked);
            // Crossing groups opens only the next group's first level.
            Assert.False(Level(1, 1).Unlocked);
        }

        [Theory]
        [InlineData(3, true)]
        [InlineData(2, false)]
        public void SaveLevelUnlocked_TellsTheGroupOnlyWhenEveryLevelIsWon(int lastStars, bool allStars)
        {
            RaceLevelConfig[] levels = Database.GameProgressConfig.LevelGroups[0].Levels;
            string scene = Database.GameProgressConfig.LevelGroups[0].SceneName;
            // The first two levels get 3 stars; the theory gives the last 3 or 2.
            levels[0].Stars = levels[1].Stars = 3;
            levels[2].Stars = lastStars;

            Database.SaveLevelUnlocked(scene, levels[0].LevelName);
            Database.SaveLevelUnlocked(scene, levels[1].LevelName);
            // No group event may fire before every level of the group is saved.
            Assert.Empty(fullyUnlocked);
            Database.SaveLevelUnlocked(scene, levels[2].LevelName);

            // Once the last level is saved it fires once, true only when all three hold 3 stars.
            Assert.Equal(new[] { allStars }, fullyUnlocked);
            // Each save also reports its level as unlocked, in save order.
            Assert.Equal(levels, unlocked);
        }

        [Fact]
        public void Progress_SurvivesAReloadFromPlayerPrefs()
        {
            RaceLevelConfig won = Level(1, 0);
            Database.RaceInformation.SetLevelConfig(won);
            won.Stars = 2;
            // The level's stars, completion and unlock, and the next level's unlock, are saved;
            // the lines below wipe them in memory and reload from PlayerPrefs.
            Database.SaveLevelUnlocked(Database.GameProgressConfig.LevelGroups[1].SceneName, won.LevelName);
            Database.UnlockNextLevel();

            won.Stars = 0;
            won.Completed = won.Unlocked = Level(1, 1).Unlocked = false;
            Database.GameProgressConfig.Load();

            Assert.Equal(2, won.Stars);
            Assert.True(won.Completed && won.Unlocked && Level(1, 1).Unlocked);
            // Reload must restore only what was saved: (1,1) unlocked but not completed, (1,2)
            // still locked.
            Assert.False(Level(1, 1).Completed || Level(1, 2).Unlocked);
        }

        [Fact]
        public void Cars_OnlyTheFreeCarStartsUnlocked_AndTheChosenCarIsKeptWhenUnlocked()
        {
            CarConfig[] cars = Database.Cars.AllCars();
            // Of three cars only the first is unlocked after emptied prefs, and it is the current
            // car.
            Assert.Equal(new[] { true, false, false }, cars.Select(c => c.GetUnlocked()));
            Assert.Same(cars[0], Database.RaceInformation.CurrentCarConfig);

            Database.RaceInformation.SetCarConfig(cars[1]);
            Database.Cars.Save();
            Database.Cars.Load();
            // A locked car chosen, saved and loaded falls back to the first car.
            Assert.Same(cars[0], Database.RaceInformation.CurrentCarConfig);

            cars[1].Unlocked = true;
            Database.RaceInformation.SetCarConfig(cars[1]);
            Database.Cars.Save();
            // Undoing the unlock and the choice in memory means only Load, reading the saved
            // prefs, can bring both back, player prefab included.
            cars[1].Unlocked = false;
            Database.RaceInformation.SetCarConfig(cars[0]);
            Database.Cars.Load();

            Assert.True(cars[1].GetUnlocked());
            Assert.Same(cars[1], Database.RaceInformation.CurrentCarConfig);
            Assert.Same(cars[1].Prefab, Database.RaceInformation.PlayerPrefab);
        }

        [Fact]
        public void OpponentGenerator_GivesDistinctNamesAndTheFactorOfTheDifficulty()
        {
            OpponentGenerator generator = Database.OpponentGenerator;

            // As many hard opponents as there are names must use each name once and all take the
            // Hard factor; three easy ones with the flag true may each take any listed factor.
            OpponentGenerator.OpponentInformation[] hard = generator.GenerateListOfOpponents(generator.Names.Length, false, OpponentGenerator.OpponentDifficulty.Hard);
            OpponentGenerator.OpponentInformation[] mixed = generator.GenerateListOfOpponents(3, true, OpponentGenerator.OpponentDifficulty.Easy);

            // Sorting both sides compares the names regardless of order.
            Assert.Equal(generator.Names.OrderBy(n => n), hard.Select(o => o.Name).OrderBy(n => n));
            Assert.All(hard, o => Assert.Equal(generator.DifficultyFactors[(int)OpponentGenerator.OpponentDifficulty.Hard], o.DifficultyFactor));
            Assert.Equal(3, mixed.Length);
            Assert.All(mixed, o => Assert.Contains(o.DifficultyFactor, generator.DifficultyFactors));
        }

        [Theory]
        [InlineData(200f, 50f, 0.25f)]
        [InlineData(200f, 300f, 1f)]
        [InlineData(200f, -20f, 0f)]
        public void ConvertBetweenZeroAndOne_IsTheShareKeptWithinZeroAndOne(float max, float value, float expected)
        {
            // Traced: 50 of 200 gives 0.25, 300 of 200 is held at 1, and -20 is held at 0;
            // compared to four decimal places.
            Assert.Equal(expected, TorviMex.Racing.Convert.ConvertBetweenZeroAndOne(max, value), 4);
        }

        [Fact]
        public void ConvertTorqueAndNitro_GiveTheSizeOfValueTimesFactor()
        {
            // Negative inputs still give positive sizes: -2 × 3 gives 6 and 4 × -0.5 gives 2.
            Assert.Equal(6f, TorviMex.Racing.Convert.ReturnTorqueInSeconds(-2f, 3f), 4);
            Assert.Equal(2f, TorviMex.Racing.Convert.ReturnNitroPowerInKMH(4f, -0.5f), 4);
        }

        [Fact]
        public void AddMoney_KeepsTheBalanceInPlayerPrefs_AndOnlyTheMoneyLabelHearsIt()
        {
            Text moneyText = null, otherText = null;
            // One label listens on the money event ID and one on the next ID, so only the first
            // should change.
            Host.Build(() =>
            {
                moneyText = Label("Money", Global.MoneyChangedEventID);
                otherText = Label("Other", Global.MoneyChangedEventID + 1);
            });
            Wait(0.6f);

            // After +1500 and -250 the balance is 1250, in the database and in PlayerPrefs, shown
            // with a thousands separator, while the other label keeps 0.
            Global.AddMoney(1500);
            Wait(1f);
            Assert.Equal("1,500", moneyText.text);
            Global.AddMoney(-250);
            Wait(1f);

            Assert.Equal(1250, Database.GetCurrentMoney());
            // Any stored value of 1250 passes, whatever its key.
            Assert.Contains(1250, PlayerPrefs.Entries.Values);
            Assert.Equal("1,250", moneyText.text);
            Assert.Equal("0", otherText.text);
        }

        /// <summary>
        /// A Text with an UpdateMoney set to act on custom action events with the given ID.
        /// </summary>
        private static Text Label(string name, int id)
        {
            GameObject go = new GameObject(name);
            Text text = go.AddComponent<Text>();
            UpdateMoney label = go.AddComponent<UpdateMoney>();
            label.Action = UIAction.CustomAction;
            label.ID = id;
            return text;
        }
    }
}
