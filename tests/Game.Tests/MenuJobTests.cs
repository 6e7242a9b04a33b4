/*
 * Drives both main menus through the example's command script, one command a line (click, key,
 * wait, load, prefs, screen), and checks the printed lines that describe the screen, plus a few
 * menu components built alone with Host.Build. Each test starts from GameTest's emptied world and
 * prefs, so money is zero and only the free car and first levels are open unless the test stores
 * prefs before Play. Most checks go through InOrder, which needs each expected line to appear
 * whole and after the one matched before it, so other printed lines between them don't matter.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using VELVADOR.NFS;
using VELVADOR.UI;
using WelbeVel.Events;
using WelbeVel.UI;
using WelbeVel.UI.Unity;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Both main menus played through the example (panels, back flows, bars, garage, levels,
    /// money, orbit, the classic menu's panels, level lists, play and quit), and the rules of the
    /// bars, the money count, the upgrade price and the double click.
    /// </summary>
    public class MenuJobTests : GameTest
    {
        /// <summary>Asserts the lines were printed in this order, each after the one before.</summary>
        private static void InOrder(string output, params string[] lines)
        {
            // A leading newline and no carriage returns let every line, the first included, be
            // found as newline + line + newline, so only whole lines match, whatever line endings
            // the output used.
            string text = "\n" + output.Replace("\r", "");
            int at = 0;
            foreach (string line in lines)
            {
                // Searching from the end of the last match keeps the order; a line expected twice
                // must be printed twice.
                at = text.IndexOf("\n" + line + "\n", at, StringComparison.Ordinal);
                Assert.True(at >= 0, "not printed in this order: " + line);
                // Moves past the matched line but stops on its closing newline, which then opens
                // the next search, so back-to-back lines still match. E.g. text "\nA\nB\n": A is
                // found at 0, at becomes 2, the newline before B, and B is found at 2.
                at += line.Length + 1;
            }
        }

        [Fact]
        public void BarButtonsSwitchPanelsAndBackOrEscapeReturnsToTheGarage()
        {
            // In the garage the back button reads Exit and the title shows; on any other panel it
            // reads Back, and Back or Escape must bring Exit and the garage title back.
            string output = Play("click Race\nclick Back\nclick Store\nkey Escape\nclick Settings\nclick Back\n");

            InOrder(output, "Back: Exit", "- Title", "Back: Back", "City: City", "Back: Exit", "Title: Garage",
                "Title1: Small Coin Pack", "- Title1", "Title: Garage", "Sound: Sound on/off", "- Sound", "Title: Garage");
        }

        [Fact]
        public void BackInTheGarageAsksToLeave_NoClosesAndYesSavesAndQuits()
        {
            // With the file gone, the later read can only see what the Yes path wrote during this
            // play.
            File.Delete(PlayerPrefs.FilePath);
            string output = Play("click Back\nclick No\nkey Escape\nclick Yes\nwait 1.5\nscreen\n");

            // No must hide the question and Escape bring it back before Yes is clicked.
            InOrder(output, "QuitMessage: Leave the game?", "- QuitMessage", "QuitMessage: Leave the game?");
            // After Yes and 1.5 s the host has stopped, and the tutorial unlock in the file shows
            // prefs were written to disk first.
            Assert.False(Host.Running);
            Assert.Contains("Level_Tutorial_Unlocked", File.ReadAllText(PlayerPrefs.FilePath));
        }

        [Fact]
        public void UpgradeSlidesTheUpgradeBarInAndTheArrowsAway_BackBringsThemBack()
        {
            // Each 1.1 s wait gives a slide time to end; the arrows and Race must leave before the
            // engine price shows, and return after it leaves.
            string output = Play("click Upgrade\nwait 1.1\nkey Escape\nwait 1.1\n");

            InOrder(output, "Back: Back", "- Previous", "- Race", "EnginePrice: +0", "Back: Exit", "- EnginePrice", "Previous: <", "Race: Race");
        }

        [Fact]
        public void GarageBrowsesTheCars_AndAnUnlockedOneBecomesTheRacedCar()
        {
            // Unlocking the Coupe before launch makes it raceable, so browsing onto it stores it
            // as CurrentCar, while the locked Sport, with its price and lock shown, must not
            // replace it.
            PlayerPrefs.SetInt("CarUnlocked_Coupe", 1);
            // Each prefs command prints the stored keys, so CurrentCar can be read after each
            // browse. On the Compact, two Neon clicks from part 0 store 2 and one Rims click
            // stores 1.
            string output = Play("wait 1\nclick Next\nwait 1\nprefs\nclick Next\nwait 1\nprefs\nclick Previous\nclick Previous\nclick Previous\nwait 1\n"
                + "click Next\nclick Upgrade\nwait 1\nclick Neon\nclick Neon\nclick Rims\nprefs\n");

            InOrder(output, "CarName: Compact", "AccelerationBar: 44%", "TopSpeedBar: 48%", "NitroBar: 30%",
                "CarName: Coupe", "AccelerationBar: 61%", "CurrentCar = Coupe",
                "CarName: Sport", "CarPrice: 15000", "Lock: [Locked]", "NitroBar: 70%", "CurrentCar = Coupe",
                "- Lock", "- CarPrice", "CarName: Compact");
            Assert.DoesNotContain("CurrentCar = Sport", output);

            // The upgrade bar's part buttons store the next part, which the next launch shows again.
            Assert.Contains("NeonIndex = 2", output);
            Assert.Contains("RimsIndex = 1", output);
            // Unlike the GameTest constructor, this relaunch keeps the prefs, so the saved part
            // indices load again.
            Host.Reset();
            Play("");
            // Single needs exactly one upgradable car in the scene.
            VisualUpgrade car = UnityEngine.Object.FindObjectsOfType<VisualUpgrade>().Single();
            // Of five neon sets only index 2 may have all its objects active; the rims check works
            // the same way for index 1.
            Assert.Equal(new[] { 2 }, Enumerable.Range(0, 5).Where(i => car.Neon[i].NeonGO.All(g => g.activeSelf)));
            Assert.Equal(new[] { 1 }, Enumerable.Range(0, 5).Where(i => car.Rims[i].RimsGO.All(g => g.activeSelf)));
        }

        [Fact]
        public void LevelsShowTheirLockAndStars_AndPlayRacesThroughTheLoadingScreen()
        {
            // Harbour is locked, so clicking it must not open its list; City 2 is raced for 40 s,
            // then Menu back in Menu2 must show City 2's third star full and City 3 playable.
            string output = Play("click Race\nclick Harbour\nclick City\nclick Play2\nwait 40\nclick Menu\nwait 2\nclick Race\nclick City\n");

            InOrder(output, "City: [Unlocked]", "City: City", "Harbour: [Locked]", "Level4: Harbour 1", "Play4: Locked",
                "Level1: Tutorial", "Play1: Play", "Star1a: 0%", "Level3: City 3", "Play3: Locked",
                "scene: Race", "Result: Completed", "scene: Menu2", "Star2c: 100%", "Play3: Play");
            Assert.DoesNotContain("Harbour: Harbour", output);
        }

        [Fact]
        public void MoneyLabelCountsToTheNewBalance()
        {
            // Claiming the daily reward must raise a zero balance to 100, counting through values
            // in between.
            string output = Play("wait 1\nclick DailyReward\nclick Claim\nwait 1\n");

            // Reads every printed money value, dropping thousands separators, e.g. "1,500" becomes
            // 1500.
            int[] shown = Regex.Matches(output, @"^Money: ([\d,]+)$", RegexOptions.Multiline).Select(m => int.Parse(m.Groups[1].Value.Replace(",", ""))).ToArray();
            // The first reading is the starting balance and the last the settled one.
            Assert.Equal(0, shown.First());
            Assert.Equal(100, shown.Last());
            Assert.Contains(shown, money => money > 0 && money < 100);

            // A change to the same balance does not hold up the next one.
            Global.AddMoney(0);
            // The zero change leaves 100; the label must still reach 150 within a second of adding
            // 50.
            Global.AddMoney(50);
            Wait(1f);
            Assert.Equal("150", GameObject.Find("Money").GetComponent<Text>().text);
        }

        [Fact]
        public void QuickCarChangesLeaveTheBarsOnTheLastCar()
        {
            // Next then Previous with no wait between ends on the Compact, so the bar must settle
            // at its 44, not the Coupe's 61.
            string output = Play("wait 1\nclick Next\nclick Previous\nwait 1\nscreen\n");

            Assert.Equal("44", Regex.Matches(output, @"AccelerationBar: (\d+)%").Last().Groups[1].Value);
        }

        [Fact]
        public void DoubleTappingRotateOrbitsTheCar_DoubleTapOrEscapeReturns()
        {
            // Two Rotate clicks in a row enter the orbit view, hiding money and Rotate and showing
            // Return with its hint; two Return clicks, or Escape, must restore money and Rotate.
            string output = Play("click Rotate\nclick Rotate\nwait 1\nclick Return\nclick Return\nclick Rotate\nclick Rotate\nkey Escape\n");

            InOrder(output, "- Money", "- Rotate", "Return: Return (double-tap)", "ReturnHint: Double-tap Return to go back",
                "Money: 0", "Rotate: Rotate (double-tap)", "- Money", "Money: 0", "Rotate: Rotate (double-tap)");
        }

        [Fact]
        public void OnlyAnUnlockedCarInTheGarageCanBeOrbited()
        {
            // The double tap is tried on the race panel and then on the Coupe, which is locked
            // here, and neither may enter the orbit view.
            string output = Play("click Race\nclick Rotate\nclick Rotate\nclick Back\nclick Next\nwait 1\nclick Rotate\nclick Rotate\n");

            Assert.Contains("CarName: Coupe", output);
            Assert.DoesNotContain("Return: Return (double-tap)", output);
        }

        [Fact]
        public void ClassicMenuSwitchesToEachPanelAndBackToTheMap()
        {
            // MoneyPrefix is read as the balance, so the classic menu shows 1234; each Video click
            // must add 250, giving 1484 and then 1734.
            PlayerPrefs.SetInt("MoneyPrefix", 1234);
            string output = Play("load Menu\nclick Garage\nkey Escape\nclick Store\nclick Video\nclick Video\nclick Back\nclick Options\nclick Quit\nclick Back\n"
                + "click City\nclick Harbour\nkey Escape\nkey Escape\n");

            InOrder(output, "scene: Menu", "Money: 1234", "Start: Start race", "City: City", "Title1: Small Coin Pack", "Money: 1484", "Money: 1734", "City: City",
                "Sound: Sound on/off", "- Sound", "QuitMessage: Leave the game?", "City: City",
                "Level1: Tutorial", "- Level1", "Level4: Harbour 1", "- Level4", "QuitMessage: Leave the game?");
        }

        [Fact]
        public void AClassicMenuWithoutPanelButtonsStillSetsUp()
        {
            // The menu is built by hand with no panel buttons, and both Logged calls collect
            // standard error into one log.
            VELVADOR.NFS.MainMenu menu = null;
            string log = Logged(() => Host.Build(() =>
            {
                menu = new GameObject("Menu").AddComponent<VELVADOR.NFS.MainMenu>();
                menu.btns = new Image[0];
            }));
            // MoreGames runs after setup; the log must show its Application.OpenURL call and no
            // exception text.
            log += Logged(menu.MoreGames);

            Assert.DoesNotContain("Exception", log);
            Assert.Contains("Application.OpenURL", log);
        }

        [Fact]
        public void ClassicPlayGoesToTheMapWithoutALevel_StaysWithALockedCar_AndRacesOtherwise()
        {
            // No level chosen yet, as at a first launch (the database outlives the tests before).
            Database.RaceInformation.SetLevelConfig(null);
            // With no level or scene stored, Start has nothing to race and must open the map
            // instead.
            Database.RaceInformation.SetSceneName(string.Empty);
            // After City 2 is chosen, Next moves to the locked Coupe, where Start must do nothing;
            // back on the Compact, Start loads the race.
            string output = Play("load Menu\nclick Garage\nclick Start\nwait 1.2\nclick City\nclick Play2\nclick Next\nclick Start\nwait 1.2\nclick Previous\nclick Start\nwait 1.2\n");

            InOrder(output, "Start: Start race", "- Start", "City: City", "Play2: Play", "Start: Start race",
                "CarName: Coupe", "CarName: Compact", "Loading: Loading...", "scene: Race");
            // One loading screen only, so the Start on the locked car never began loading.
            Assert.Single(Regex.Matches(output, "^Loading: Loading...$", RegexOptions.Multiline));
        }

        [Fact]
        public void ClassicQuitSavesAndQuits()
        {
            // With the file gone, the final read shows what Yes saved during this play.
            File.Delete(PlayerPrefs.FilePath);
            string output = Play("load Menu\nclick Quit\nclick Yes\nwait 0.5\nprefs\nwait 0.6\nprefs\n");

            // It quits a second after Yes: the first prefs is printed, the second is never read.
            Assert.Single(Regex.Matches(output, "^CurrentCar = Compact$", RegexOptions.Multiline));
            // The host is stopped once the second wait passes the second after Yes.
            Assert.False(Host.Running);
            Assert.Contains("CurrentCar", File.ReadAllText(PlayerPrefs.FilePath));
        }

        [Fact]
        public void UpgradePriceShowsTheSecondParameterOfItsOwnActionAsPlusN()
        {
            // The label stands alone, so only the raised events below can change its text.
            Text label = null;
            Host.Build(() =>
            {
                label = new GameObject("EnginePrice").AddComponent<Text>();
                var price = label.gameObject.AddComponent<UpdateUpgradeprice>();
                price.Action = UIAction.CustomAction;
                price.ID = 13;
            });
            // The first parameter names the part; the label takes its number from the second
            // parameter's IntType.
            MetaData[] parameters = { new MetaData { StringType = "Engine" }, new MetaData { IntType = 250 } };

            // ID 14 doesn't match the label's ID 13, so its text must stay empty.
            EventSystem.Instance.Raise(new CustomActionEvent { ID = 14, Parameters = parameters });
            Assert.Equal("", label.text);
            EventSystem.Instance.Raise(new CustomActionEvent { ID = 13, Parameters = parameters });
            Assert.Equal("+250", label.text);
        }

        [Fact]
        public void DoubleClickNeedsTwoClicksWithinItsInterval()
        {
            DoubleClick button = null;
            int raised = 0;
            Host.Build(() => button = new GameObject("Rotate").AddComponent<DoubleClick>());
            button.Callback += () => raised++;
            // The test relies on the DoubleClick object also carrying a Button to click.
            Button click = button.GetComponent<Button>();

            click.onClick.Invoke();
            // Half a second between the clicks is too long for a pair, so no callback may fire.
            Wait(0.5f);
            click.onClick.Invoke();
            Assert.Equal(0, raised);

            // The late click starts a new pair; a third click right after it ends the pair, a fourth starts another.
            Host.Frame();
            click.onClick.Invoke();
            click.onClick.Invoke();
            Assert.Equal(1, raised);
        }
    }
}
