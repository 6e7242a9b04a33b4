/*
 * Builds the "Menu" scene once Register has handed Build to SceneManager. Build loads both
 * databases, adds music, sound switch and store services, then a MainMenu whose Panels array is
 * filled by Panel<T> at fixed indices. Buttons are wired to the menu's SwitchPanel,
 * EnableLevelSelect, PlayLevel and QuitGame. The helpers it reuses come from Menu2Scene through
 * the static using. The Panels array has to exist before any Panel<T> call, because each call
 * writes its own slot.
 */
using TorviMex.Core;
using TorviMex.Racing;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VELVADOR.NFS;
using static Example.Menu2Scene;

namespace Example
{
    /// <summary>
    /// The "Menu" scene: VELVADOR.NFS.MainMenu with its map, garage, store, quit and options
    /// panels, the level selects of the map, the car chooser and the profile's money.
    /// </summary>
    public static class MenuScene
    {
        public static void Register()
        {
            SceneManager.Register("Menu", Build);
        }

        private static void Build()
        {
            var database = (RaceGameDatabase)Resources.Load("RaceGameDatabase");
            var monetization = (MonetizationDatabase)Resources.Load("MonetizationDatabase");

            Music();
            var sounds = Ui.Add<OverAllSounds>(Ui.Obj("Sounds"));
            Store store = Services(monetization);

            GameObject menuObject = Ui.Obj("Menu");
            var menu = Ui.Add<MainMenu>(menuObject);
            Ui.Add<BackButton>(menuObject);
            menu.Database = database;
            menu.MonetizationDatabase = monetization;
            menu.ShowAd = Ui.Add<ShowAd>(menuObject);
            menu.Loading = Hidden(Ui.Text("Loading", null, "Loading...").gameObject);
            // There are five slots, and the calls below fill indices 0 to 4. Any index at 5 or
            // above would throw.
            menu.Panels = new BasePanel[5];

            // Panels in MainMenu's order: map, garage, store, quit, options.
            GameObject map = Panel<MapPanel>(menu, 0, "MapPanel");
            RaceLevelGroupConfig[] groups = database.GameProgressConfig.LevelGroups;
            menu.LevelSelects = new LevelSelect[groups.Length];
            // Levels are numbered across all groups so entry and child names stay distinct. For
            // example, two groups of three levels give entries 1 to 6.
            int number = 0;
            for (int g = 0; g < groups.Length; g++)
            {
                // The copy is needed because g is a single variable shared by every iteration. A
                // lambda capturing g would see groups.Length once the loop ends.
                int id = g;
                Btn(groups[g].LevelGroupName, map, groups[g].LevelGroupName, () => menu.EnableLevelSelect(id));
                var levels = Ui.Add<LevelSelect>(Hidden(Ui.Obj(groups[g].LevelGroupName + "Levels", map)));
                levels.ID = id;
                // Each LevelSelect is stored at its group's index, which is the same id that
                // EnableLevelSelect receives.
                menu.LevelSelects[g] = levels;
                // A chosen level goes on to the garage, where Start begins the race.
                foreach (RaceLevelConfig level in groups[g].Levels)
                    Level(levels.gameObject, level, ++number).PlayButton.onClick.AddListener(() => menu.SwitchPanel(MainMenu.GARAGEINDEX));
            }
            Btn("MoreGames", map, "More games", menu.MoreGames);

            GameObject garage = Panel<BasePanel>(menu, 1, "GaragePanel");
            // The chooser made by CarChooser uses CarSelectionID, and CarInformation listens on
            // that same selection ID.
            menu.garagePanel = CarChooser(garage, database);
            CarInformation(garage);
            Btn("Start", garage, "Start race", menu.PlayLevel);

            StoreItems(Panel<StorePanel>(menu, 2, "StorePanel"), store, monetization);

            GameObject quit = Panel<QuitPanel>(menu, 3, "QuitPanel");
            Ui.Text("QuitMessage", quit, "Leave the game?");
            Btn("Yes", quit, "Yes", menu.QuitGame);
            Btn("No", quit, "No", () => menu.SwitchPanel(MainMenu.MAPINDEX));

            GameObject options = Panel<OptionsPanel>(menu, 4, "OptionsPanel");
            Btn("Sound", options, "Sound on/off", sounds.SwitchSoundState);
            Btn("MusicSwitch", options, "Music on/off", () => CarAudio.GetInstance().SwitchMusicState());

            // The panel buttons, coloured by MainMenu in the same order, the back button and the money.
            menu.BtnsParent = Ui.Obj("Buttons");
            string[] tabs = { "Map", "Garage", "Store", "Quit", "Options" };
            // tabs and indices are paired by position, so both arrays must keep the same length
            // and order.
            int[] indices = { MainMenu.MAPINDEX, MainMenu.GARAGEINDEX, MainMenu.STOREINDEX, MainMenu.QUITINDEX, MainMenu.OPTIONSINDEX };
            menu.btns = new Image[tabs.Length];
            for (int i = 0; i < tabs.Length; i++)
            {
                // This is a per-iteration copy for the lambda, for the same reason as id above.
                int index = indices[i];
                menu.btns[i] = Btn(tabs[i], menu.BtnsParent, tabs[i], () => menu.SwitchPanel(index)).image;
            }
            menu.BackButtonGO = Btn("Back", menu.BtnsParent, "Back", menuObject.GetComponent<BackButton>().Pressed).gameObject;
            var profile = Ui.Add<ProfileInformation>(Ui.Obj("Profile"));
            profile.Database = database;
            profile.MoneyText = Ui.Text("Money", profile.gameObject);
        }

        /// <summary>A panel of MainMenu at the index; all but the map start hidden.</summary>
        private static GameObject Panel<T>(MainMenu menu, int index, string name) where T : BasePanel
        {
            var panel = Ui.Add<T>(Ui.Obj(name));
            // Only the panel whose index equals MainMenu.MAPINDEX starts active. Every other panel
            // stays hidden until it is switched to.
            panel.gameObject.SetActive(index == MainMenu.MAPINDEX);
            menu.Panels[index] = panel;
            return panel.gameObject;
        }
    }
}
