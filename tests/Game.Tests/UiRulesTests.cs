using System;
using System.Linq;
using TorviMex.Racing;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VELVADOR.NFS;
using VELVADOR.UI;
using WelbeVel.UI;
using WelbeVel.UI.Notifications;
using WelbeVel.UI.Unity;
using Xunit;
using MainMenu = VELVADOR.NFS.MainMenu;
using NfsPanel = VELVADOR.NFS.BasePanel;
using Timer = VELVADOR.NFS.Timer;
using UiPanel = WelbeVel.UI.BasePanel;

namespace Game.Tests
{
    /// <summary>
    /// The menus' rules: selections and steppers moved by button events, panel switching, the
    /// back flows of both menus, the garage's car chooser and the saved timer.
    /// </summary>
    public class UiRulesTests : GameTest, IDisposable
    {
        private const string TrackScene = "UiRulesTrack";

        private int timersReady;

        public void Dispose()
        {
            Timer.OnTimerReady -= OnTimerReady;
        }

        private void OnTimerReady()
        {
            timersReady++;
        }

        /// <summary>A UnityUIButton raising the action's event with the ID, as a scene wires it.</summary>
        private static UnityUIButton EventButton(UIAction action, int id)
        {
            var go = new GameObject("Button" + id);
            go.AddComponent<Button>();
            var button = go.AddComponent<UnityUIButton>();
            button.Action = action;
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
            BaseSelection selection = null, other = null;
            UnityUIButton button = null;
            Host.Build(() =>
            {
                selection = Selection(1, loopable);
                other = Selection(2, loopable);
                button = EventButton(UIAction.Selection, 1);
            });
            button.SelectionSteps = start;
            Click(button);

            button.Selection = direction;
            button.SelectionSteps = steps;
            button.SelectionGoToEnd = toEnd;
            Click(button);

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

            Click(button);
            Assert.Equal(1.75f, stepper.CurrentValue, 3);
            Click(button);
            Assert.Equal(2f, stepper.CurrentValue, 3);

            button.UpDown = UIUpDown.Decrement;
            button.UpDownSteps = 1f;
            Click(button);
            Assert.Equal(1f, stepper.CurrentValue, 3);
            Click(button);
            Assert.Equal(0.5f, stepper.CurrentValue, 3);

            button.UpDown = UIUpDown.Increment;
            button.UpDownGoToEnd = true;
            Click(button);
            Assert.Equal(2f, stepper.CurrentValue, 3);
        }

        private static UiPanel Panel(int id)
        {
            var panel = new GameObject("Panel" + id).AddComponent<UiPanel>();
            panel.PanelID = id;
            panel.Container = new GameObject("Container" + id);
            panel.Container.transform.SetParent(panel.transform, false);
            return panel;
        }

        private static int[] Shown(params UiPanel[] panels)
        {
            Assert.All(panels, panel => Assert.Equal(panel.IsVisable, panel.Container.activeSelf));
            return panels.Where(panel => panel.IsVisable).Select(panel => panel.PanelID).ToArray();
        }

        [Fact]
        public void MenuShowsItsStartPanelThenTheOneASwitchNames()
        {
            UiPanel[] panels = null;
            UnityUIButton button = null;
            Host.Build(() =>
            {
                var menu = new GameObject("Menu").AddComponent<BaseMenu>();
                panels = new[] { Panel(1), Panel(2), Panel(3) };
                menu.StartPanel = panels[1];
                button = EventButton(UIAction.SwitchPanel, 3);
            });

            Wait(0.2f);
            Assert.Equal(new[] { 2 }, Shown(panels));

            Click(button);
            Assert.Equal(new[] { 3 }, Shown(panels));
        }

        /// <summary>The garage menu's back button and its handler, the panels it returns from, and the quit pop-up.</summary>
        private sealed class BackScene
        {
            public UiPanel[] Panels;
            public BackButtonHandler Handler;
            public UnityUIButton Back;
            public BaseModularPanel QuitPopup;

            public BackScene()
            {
                Host.Build(() =>
                {
                    var menu = new GameObject("Menu").AddComponent<BaseMenu>();
                    menu.SwitchDelay = 0f;
                    Panels = new[] { Panel(1), Panel(2), Panel(4), Panel(5) };
                    menu.StartPanel = Panels[0];
                    Back = EventButton(UIAction.CustomAction, 10);
                    Handler = new GameObject("BackHandler").AddComponent<BackButtonHandler>();
                    Handler.Action = UIAction.CustomAction;
                    Handler.ID = 10;
                    Handler.BackButtonBtn = Back.GetComponent<Button>();
                    Handler.BackButtonImage = new GameObject("Arrow");
                    Handler.LeaveAppImage = new GameObject("Exit");
                    CanvasGroup group = new GameObject("QuitPopup").AddComponent<CanvasGroup>();
                    group.alpha = 0f;
                    QuitPopup = group.gameObject.AddComponent<BaseModularPanel>();
                    QuitPopup.PanelID = 4;
                    QuitPopup.CanvasGroup = group;
                });
                Wait(0.1f);
            }

            /// <summary>Whether the back arrow and the leave-app sign show.</summary>
            public bool[] Signs()
            {
                return new[] { Handler.BackButtonImage.activeSelf, Handler.LeaveAppImage.activeSelf };
            }
        }

        [Fact]
        public void EscapeInTheGarageOpensTheQuitPopup()
        {
            var scene = new BackScene();
            Assert.Equal(new[] { false, true }, scene.Signs());

            Input.SetKeyUp(KeyCode.Escape);
            Host.Frame();

            Assert.Equal(1f, scene.QuitPopup.CanvasGroup.alpha);
            Assert.Equal(new[] { 1 }, Shown(scene.Panels));
        }

        [Theory]
        [InlineData(2, BackButtonHandler.enMenuFlow.LevelSelect)]
        [InlineData(4, BackButtonHandler.enMenuFlow.Store)]
        [InlineData(5, BackButtonHandler.enMenuFlow.Settings)]
        public void BackFromAPanelReturnsToTheGarage(int panelId, BackButtonHandler.enMenuFlow flow)
        {
            var scene = new BackScene();
            UnityUIButton open = null;
            Host.Build(() => open = EventButton(UIAction.SwitchPanel, panelId));

            Click(open);
            Assert.Equal(flow, BackButtonHandler.MenuFlow);
            Assert.Equal(new[] { panelId }, Shown(scene.Panels));
            Assert.Equal(new[] { true, false }, scene.Signs());

            Click(scene.Back);
            Assert.Equal(BackButtonHandler.enMenuFlow.Base, BackButtonHandler.MenuFlow);
            Assert.Equal(new[] { 1 }, Shown(scene.Panels));
            Assert.Equal(new[] { false, true }, scene.Signs());
            Assert.False(scene.QuitPopup.IsVisable);
        }

        /// <summary>The classic menu: MainMenu with BackButton, its five panels, two level selects and the garage's car chooser.</summary>
        private sealed class ClassicMenu
        {
            public MainMenu Menu;
            public GaragePanel Garage;
            public ShowCarInformation Info;

            public ClassicMenu(RaceGameDatabase database)
            {
                Host.Build(() =>
                {
                    var go = new GameObject("Menu");
                    Menu = go.AddComponent<MainMenu>();
                    go.AddComponent<BackButton>();
                    Menu.Database = database;
                    Menu.ShowAd = go.AddComponent<ShowAd>();
                    Menu.Loading = new GameObject("Loading");
                    Menu.Loading.SetActive(false);
                    Menu.Panels = new NfsPanel[5];
                    for (int i = 0; i < 5; i++)
                    {
                        Menu.Panels[i] = new GameObject("Panel" + i).AddComponent<NfsPanel>();
                        Menu.Panels[i].gameObject.SetActive(i == MainMenu.MAPINDEX);
                    }
                    Menu.LevelSelects = new[] { LevelSelect(0), LevelSelect(1) };
                    Garage = new GameObject("Cars").AddComponent<GaragePanel>();
                    Garage.transform.SetParent(Menu.Panels[MainMenu.GARAGEINDEX].transform, false);
                    Garage.Database = database;
                    Garage.SelectionID = 1;
                    Garage.Loopable = true;
                    Menu.garagePanel = Garage;
                    Info = CarInformation(Garage.gameObject);
                });
                Host.Frame();
            }

            private static LevelSelect LevelSelect(int id)
            {
                var levels = new GameObject("Levels" + id).AddComponent<LevelSelect>();
                levels.ID = id;
                levels.gameObject.SetActive(false);
                return levels;
            }

            public int[] ShownPanels()
            {
                return Enumerable.Range(0, Menu.Panels.Length).Where(i => Menu.Panels[i].gameObject.activeSelf).ToArray();
            }

            public void Escape()
            {
                Input.SetKeyUp(KeyCode.Escape);
                Host.Frame();
            }
        }

        /// <summary>A ShowCarInformation following selection 1, every text, image and button in place.</summary>
        private static ShowCarInformation CarInformation(GameObject parent)
        {
            var info = new GameObject("CarInfo").AddComponent<ShowCarInformation>();
            info.transform.SetParent(parent.transform, false);
            info.Action = UIAction.Selection;
            info.ID = 1;
            foreach (var field in typeof(ShowCarInformation).GetFields())
            {
                if (field.FieldType == typeof(Text) || field.FieldType == typeof(Image))
                {
                    field.SetValue(info, new GameObject(field.Name).AddComponent(field.FieldType));
                }
                else if (field.FieldType == typeof(Button))
                {
                    Button button = new GameObject(field.Name).AddComponent<Button>();
                    button.image = button.gameObject.AddComponent<Image>();
                    new GameObject("Label").AddComponent<Text>().transform.SetParent(button.transform, false);
                    field.SetValue(info, button);
                }
            }
            return info;
        }

        [Theory]
        [InlineData(MainMenu.GARAGEINDEX, MainMenu.PanelType.GARAGE)]
        [InlineData(MainMenu.STOREINDEX, MainMenu.PanelType.STORE)]
        [InlineData(MainMenu.OPTIONSINDEX, MainMenu.PanelType.OPTIONS)]
        public void ClassicMenuShowsOnePanelAndEscapeReturnsToTheMap(int index, MainMenu.PanelType type)
        {
            var scene = new ClassicMenu(Database);
            Assert.Equal(new[] { MainMenu.MAPINDEX }, scene.ShownPanels());

            scene.Menu.SwitchPanel(index);
            Assert.Equal(type, scene.Menu.CurrentPanel);
            Assert.Equal(new[] { index }, scene.ShownPanels());

            scene.Escape();
            Assert.Equal(MainMenu.PanelType.MAP, scene.Menu.CurrentPanel);
            Assert.Equal(new[] { MainMenu.MAPINDEX }, scene.ShownPanels());
        }

        [Fact]
        public void EscapeOnTheMapQuitsOrClosesTheLevelList()
        {
            var scene = new ClassicMenu(Database);

            scene.Escape();
            Assert.Equal(MainMenu.PanelType.QUIT, scene.Menu.CurrentPanel);
            Assert.Equal(new[] { MainMenu.QUITINDEX }, scene.ShownPanels());

            scene.Escape();
            scene.Menu.EnableLevelSelect(1);
            Assert.Equal(new[] { false, true }, new[] { scene.Menu.LevelSelects[0].gameObject.activeSelf, scene.Menu.LevelSelects[1].gameObject.activeSelf });

            scene.Escape();
            Assert.False(scene.Menu.LevelSelects[1].gameObject.activeSelf);
            Assert.Equal(new[] { MainMenu.MAPINDEX }, scene.ShownPanels());
        }

        private ClassicMenu GarageWithLevel()
        {
            SceneManager.Register(TrackScene, () => { });
            Database.RaceInformation.SetLevelConfig(Database.GameProgressConfig.LevelGroups[0].Levels[1]);
            Database.RaceInformation.SetSceneName(TrackScene);
            var scene = new ClassicMenu(Database);
            scene.Menu.SwitchPanel(MainMenu.GARAGEINDEX);
            Host.Frame();
            // The data's car prefabs are the host's; a test registers none.
            Database.RaceInformation.PlayerPrefab = Host.BuildPrefab(() => new GameObject("PlayerCar"));
            return scene;
        }

        [Fact]
        public void PlayLevelWithLevelAndCarChosenLoadsTheLevelScene()
        {
            ClassicMenu scene = GarageWithLevel();

            scene.Menu.PlayLevel();
            Assert.True(scene.Menu.Loading.activeSelf);
            Wait(1.1f);

            Assert.Equal(TrackScene, Application.loadedLevelName);
        }

        [Fact]
        public void PlayLevelWithALockedCarStaysAndWithoutALevelGoesToTheMap()
        {
            ClassicMenu scene = GarageWithLevel();
            UnityUIButton next = null;
            Host.Build(() => next = EventButton(UIAction.Selection, 1));
            Click(next);

            scene.Menu.PlayLevel();
            Wait(1.1f);
            Assert.Equal(new[] { MainMenu.GARAGEINDEX }, scene.ShownPanels());

            Database.RaceInformation.SetLevelConfig(null);
            scene.Menu.PlayLevel();
            Wait(1.1f);
            Assert.Equal(MainMenu.PanelType.MAP, scene.Menu.CurrentPanel);
            Assert.Equal(new[] { MainMenu.MAPINDEX }, scene.ShownPanels());
            Assert.False(scene.Menu.Loading.activeSelf);
            Assert.NotEqual(TrackScene, Application.loadedLevelName);
        }

        [Fact]
        public void GarageShowsEachCarAndRacesOnlyAnUnlockedOne()
        {
            CarConfig[] cars = Database.Cars.AllCars();
            ClassicMenu scene = GarageWithLevel();
            Assert.False(cars[1].GetUnlocked());
            cars[2].Unlocked = true;
            UnityUIButton next = null;
            Host.Build(() => next = EventButton(UIAction.Selection, 1));
            Assert.Same(cars[0], scene.Info.GetCurrentSelectedCarConfig());
            Assert.Equal(cars[0].CarName, scene.Info.CarName.text);

            Click(next);
            Assert.Same(cars[1], scene.Garage.CurrentCar);
            Assert.Equal(cars[1].CarName, scene.Info.CarName.text);
            Assert.True(scene.Info.LockImage.gameObject.activeSelf);
            Assert.Same(cars[0], Database.RaceInformation.CurrentCarConfig);

            Click(next);
            Assert.Equal(cars[2].CarName, scene.Info.CarName.text);
            Assert.False(scene.Info.LockImage.gameObject.activeSelf);
            Assert.Same(cars[2], Database.RaceInformation.CurrentCarConfig);
            Assert.Same(cars[2].Prefab, Database.RaceInformation.PlayerPrefab);

            // The choice is stored at once: loading the cars again keeps it.
            Database.RaceInformation.SetCarConfig(cars[0]);
            Database.Cars.Load();
            Assert.Same(cars[2], Database.RaceInformation.CurrentCarConfig);
        }

        [Fact]
        public void TimerCountsUpAndTellsWhenReady()
        {
            Timer.OnTimerReady += OnTimerReady;
            Timer timer = null;
            Host.Build(() =>
            {
                timer = new GameObject("Timer").AddComponent<Timer>();
                timer.UNIQUE_ID = 7;
                timer.Automatic = true;
                timer.TotalTime_Automatic = 1f;
                timer.TimerImage = new GameObject("Fill").AddComponent<Image>();
                timer.TimerBar = new GameObject("Bar").AddComponent<Slider>();
            });

            Wait(0.5f);
            Assert.InRange(timer.counter, 0.45f, 0.55f);
            Assert.InRange(timer.TimerImage.fillAmount, 0.45f, 0.55f);
            Assert.InRange(timer.TimerBar.value, 0.45f, 0.55f);
            Assert.Equal(0, timersReady);

            Wait(0.6f);
            Assert.Equal(1, timersReady);
            Assert.Equal(new[] { 0f, 0f }, new[] { timer.counter, timer.totalTime });
        }

        [Fact]
        public void TimerSavesOnLeavingAndResumesWhereItStopped()
        {
            Timer.OnTimerReady += OnTimerReady;
            Timer timer = null;
            Host.Build(() =>
            {
                timer = new GameObject("Timer").AddComponent<Timer>();
                timer.UNIQUE_ID = 8;
                timer.Automatic = true;
                timer.TotalTime_Automatic = 2f;
            });
            Wait(0.5f);
            UnityEngine.Object.Destroy(timer.gameObject);
            Host.Frame();

            Host.Build(() =>
            {
                timer = new GameObject("Timer").AddComponent<Timer>();
                timer.UNIQUE_ID = 8;
            });
            Assert.InRange(timer.counter, 0.45f, 0.6f);
            Assert.Equal(2f, timer.totalTime);

            Wait(1.3f);
            Assert.Equal(0, timersReady);
            Wait(0.3f);
            Assert.Equal(1, timersReady);
        }
    }
}
