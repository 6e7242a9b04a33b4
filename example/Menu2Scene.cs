using System.Linq;
using TorviMex.Core;
using TorviMex.Racing;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VELVADOR;
using VELVADOR.NFS;
using VELVADOR.UI;
using WelbeVel.Events;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.View;
using WelbeVel.UI;
using WelbeVel.UI.Notifications;
using WelbeVel.UI.Unity;
using BasePanel = WelbeVel.UI.BasePanel;
using MainMenu = VELVADOR.UI.MainMenu;

namespace Example
{
    /// <summary>
    /// The "Menu2" scene, the first one: the garage menu of VELVADOR.UI.MainMenu with its panels,
    /// bars, pop-ups, store, daily reward, rating window and car orbit.
    /// </summary>
    public static class Menu2Scene
    {
        /// <summary>Selection ID of the garage's car chooser (GaragePanel) and the handlers that show its car.</summary>
        public const int CarSelectionID = 1;

        /// <summary>Custom action that names the bar to show (AnimateBar, ShowHideButton); MainMenu and BackButtonHandler raise it.</summary>
        private const int BarActionID = 1;
        /// <summary>Custom action BackButtonHandler raises with false when leaving the colour choice (its ColorChooseIndex).</summary>
        private const int ColorActionID = 11;
        /// <summary>The back button's own custom action, which BackButtonHandler treats as a back press.</summary>
        private const int BackActionID = 10;
        private const int VolumeUpDownID = 1;
        /// <summary>First of the upgrade price labels' custom action IDs; nothing in the game raises them yet.</summary>
        private const int UpgradePriceID = 13;

        public static void Register()
        {
            SceneManager.Register("Menu2", Build);
        }

        private static void Build()
        {
            var database = (RaceGameDatabase)Resources.Load("RaceGameDatabase");
            var monetization = (MonetizationDatabase)Resources.Load("MonetizationDatabase");

            // Music (kept across scenes by CarAudio itself) and the sound switch.
            Music();
            var sounds = Ui.Add<OverAllSounds>(Ui.Obj("Sounds"));

            // The rating window wakes before the menu, which asks it in Awake.
            CanvasGroup ratingGroup = Ui.Group("Rating", null);
            Ui.Add<RatingScript>(ratingGroup.gameObject).CanvasGroup = ratingGroup;
            var ratingView = Ui.Add<RatingView>(ratingGroup.gameObject);
            Ui.Text("RatePrompt", ratingGroup.gameObject, "Enjoying the game? Please rate it!");
            ratingView.Oke_Button = Btn("Rate", ratingGroup.gameObject, "Rate now");
            ratingView.NotNow_Button = Btn("NotNow", ratingGroup.gameObject, "Not now");
            ratingView.Never_Button = Btn("Never", ratingGroup.gameObject, "Never");

            Store store = Services(monetization);
            // Starts by itself (Automatic) and fills its bar; it keeps its progress while the scene is left.
            var timer = Ui.Add<VELVADOR.NFS.Timer>(Ui.Obj("Timer"));
            timer.UNIQUE_ID = 1;
            timer.Automatic = true;
            timer.TotalTime_Automatic = 10f;
            timer.TimerBar = Ui.Add<Slider>(Ui.Obj("TimerBar", timer.gameObject));
            timer.TimerImage = Ui.Fill("TimerFill", timer.gameObject);

            GameObject carSpot = Ui.Obj("CarSpot");
            Ui.Add<CarSpot>(carSpot);
            VisualUpgrade garageCar = Prefabs.Upgrades(Ui.Obj("GarageCar", carSpot));
            garageCar.InGarage = true;
            // The menu camera stands behind and above the car, facing it.
            var orbit = Ui.Add<OrbitAroundObject>(Ui.Obj("MenuCamera"));
            orbit.transform.position = new Vector3(0f, 2f, -6f);
            orbit.transform.LookAt(carSpot.transform);
            orbit.Target = carSpot.transform;

            // The menu logic stays outside the canvas, which the car orbit hides.
            GameObject menuObject = Ui.Obj("Menu");
            GameObject canvas = Ui.Obj("Canvas");
            var menu = Ui.Add<MainMenu>(menuObject);
            menu.Database = database;
            // The first switch runs in the first frame, right after the panels subscribed in Start.
            menu.SwitchDelay = 0f;
            menu.StartLevelSound = Ui.Add<AudioSource>(menuObject);
            menu.ShowAd = Ui.Add<ShowAd>(menuObject);
            menu.BlackScreen = Hidden(Ui.Image("BlackScreen", canvas).gameObject);

            GameObject topBar = Ui.Obj("TopBar", canvas);
            Text money = Ui.Text("Money", topBar);
            var moneyLabel = Ui.Add<UpdateMoney>(money.gameObject);
            moneyLabel.Action = UIAction.CustomAction;
            moneyLabel.ID = Global.MoneyChangedEventID;
            moneyLabel.CoinGO = Ui.Image("Coin", topBar).gameObject;
            Ui.Add<UnityUIImage>(moneyLabel.CoinGO);
            Back(topBar);

            // The panels BaseMenu switches (BackButtonHandler's panel IDs); all but the garage start hidden.
            GameObject garage = Panel("GaragePanel", canvas, 1, "Garage", true);
            menu.StartPanel = garage.transform.parent.GetComponent<BasePanel>();
            Ui.Add<UnityUILabel>(Ui.Text("Title", garage, "Garage").gameObject);
            CarChooser(garage, database);
            GameObject infoBar = Ui.Obj("CarInfoBar", garage);
            Ui.Add<RectTransform>(infoBar);
            var showHideInfo = Ui.Add<ShowHideCarInformation>(infoBar);
            showHideInfo.Action = UIAction.CustomAction;
            showHideInfo.ID = ColorActionID;
            ShowCarInformation info = CarInformation(infoBar);
            showHideInfo.CarInformationGO = info.gameObject;
            Act(info.UpgradeButton, UIAction.CustomAction, BarActionID, new MetaData { StringType = AnimateBar.UpgradeBarName });

            Levels(Panel("LevelSelectPanel", canvas, 2, "Levels", false), database);
            StoreItems(Panel("StorePanel", canvas, 4, "StoreItems", false), store, monetization);

            GameObject settings = Panel("SettingsPanel", canvas, 5, "Settings", false);
            Btn("Sound", settings, "Sound on/off", sounds.SwitchSoundState);
            Btn("MusicSwitch", settings, "Music on/off", () => CarAudio.GetInstance().SwitchMusicState());
            Slider slider = Ui.Add<Slider>(Ui.Obj("Volume", settings));
            slider.value = 1f;
            Ui.Add<UnityUISlider>(slider.gameObject).UpDownID = VolumeUpDownID;
            Send("VolumeDown", settings, "Volume -", UIAction.UpDown, VolumeUpDownID).UpDown = UIUpDown.Decrement;
            Send("VolumeUp", settings, "Volume +", UIAction.UpDown, VolumeUpDownID).UpDown = UIUpDown.Increment;

            // The bottom bar with the panel buttons and the upgrade bar that replaces it.
            GameObject bottomBar = Bar(AnimateBar.BottomBarName, canvas, true);
            Button race = Send("Race", bottomBar, "Race", UIAction.SwitchPanel, 2).GetComponent<Button>();
            Ui.Add<AnimateContinueButton>(race.gameObject).target = race.GetComponent<RectTransform>();
            Send("Store", bottomBar, "Store", UIAction.SwitchPanel, 4);
            Send("Settings", bottomBar, "Settings", UIAction.SwitchPanel, 5);
            GameObject upgradeBar = Bar(AnimateBar.UpgradeBarName, canvas, false);
            info.AccelerationPriceLabel = UpgradePrice("EnginePrice", upgradeBar, UpgradePriceID);
            info.SpeedPriceLabel = UpgradePrice("SpeedPrice", upgradeBar, UpgradePriceID + 1);
            info.NitroPriceLaebel = UpgradePrice("NitroPrice", upgradeBar, UpgradePriceID + 2);
            // One button per part group: the garage car shows the group's next part, after the last the first.
            Btn("Neon", upgradeBar, "Neon", () => garageCar.SetNeon((garageCar.NeonIndex + 1) % garageCar.Neon.Length));
            Btn("Exhausts", upgradeBar, "Exhausts", () => garageCar.SetExhausts((garageCar.ExhaustsIndex + 1) % garageCar.Exhausts.Length));
            Btn("Spoilers", upgradeBar, "Spoilers", () => garageCar.SetSpoilers((garageCar.SpoilersIndex + 1) % garageCar.Spoilers.Length));
            Btn("Tires", upgradeBar, "Tires", () => garageCar.SetTires((garageCar.TiresIndex + 1) % garageCar.Tires.Length));
            Btn("Rims", upgradeBar, "Rims", () => garageCar.SetRims((garageCar.RimsIndex + 1) % garageCar.Rims.Length));

            // Pop-ups raised by notification ID: group completed (2 with all stars, 3 without) and leave the game (4).
            GameObject popups = Ui.Obj("Popups");
            Popup("AllStarsPopup", popups, 2, "Level group completed with all stars! +2000", "Collect");
            Popup("CompletedPopup", popups, 3, "Level group completed! +100", "Ok");
            BaseModularPanel quit = Popup("QuitPopup", popups, 4, "Leave the game?", "No");
            Btn("Yes", quit.gameObject, "Yes", menu.QuitGame);

            CanvasGroup loading = Ui.Group("LoadingScreen", null);
            menu.LoadingScreen = Ui.Add<LoadingScreen>(loading.gameObject);
            menu.LoadingPanel = Ui.Add<LoadingPanel>(loading.gameObject);
            Ui.Text("Loading", loading.gameObject, "Loading...");

            GameObject rewardButtonCanvas = Ui.Obj("DailyRewardCanvas");
            DailyReward(Btn("DailyReward", rewardButtonCanvas, "Daily reward"));

            // Double-tapping Rotate orbits the camera round the car and hides the menu; Return closes it.
            var cameraRotate = Ui.Add<CameraRotate>(Ui.Obj("Orbit"));
            cameraRotate.OpenBtn = Ui.Add<DoubleClick>(Btn("Rotate", cameraRotate.gameObject, "Rotate (double-tap)").gameObject);
            cameraRotate.CloseBtn = Ui.Add<DoubleClick>(Btn("Return", cameraRotate.gameObject, "Return (double-tap)").gameObject);
            cameraRotate.ReturnText = Ui.Text("ReturnHint", cameraRotate.gameObject, "Double-tap Return to go back");
            cameraRotate.MenuCanvas = canvas;
            cameraRotate.DailyRewardBtnCanvas = rewardButtonCanvas;
            cameraRotate.OrbitClass = orbit;
            cameraRotate.LensFlareMat = new Material();
            cameraRotate.LensFlareMat.SetColor("_TintColor", new Color(1f, 1f, 1f, 0.5f));
        }

        /// <summary>The menu music: a song that plays from the start, under CarAudio, which sets its volume.</summary>
        internal static void Music()
        {
            AudioSource song = Ui.Add<AudioSource>(Ui.Obj("Music"));
            song.clip = Prefabs.Clip("MenuMusic");
            Ui.Add<CarAudio>(song.gameObject);
        }

        /// <summary>A Button with a label Text child of the same name.</summary>
        internal static Button Btn(string name, GameObject parent, string label, UnityAction onClick = null)
        {
            Button button = Ui.Button(name, parent, onClick);
            Ui.Text(name, button.gameObject, label);
            return button;
        }

        /// <summary>A labelled button whose UnityUIButton raises the action's event with the ID and parameters.</summary>
        internal static UnityUIButton Send(string name, GameObject parent, string label, UIAction action, int id, params MetaData[] parameters)
        {
            return Act(Btn(name, parent, label), action, id, parameters);
        }

        private static UnityUIButton Act(Button button, UIAction action, int id, params MetaData[] parameters)
        {
            var ui = Ui.Add<UnityUIButton>(button.gameObject);
            ui.Action = action;
            ui.PanelID = ui.CustomActionID = ui.SelectionID = ui.UpDownID = ui.NotificationID = id;
            ui.CustomActionParameters = parameters.ToList();
            return ui;
        }

        internal static GameObject Hidden(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        /// <summary>A BasePanel with the ID whose container (returned) it shows and hides.</summary>
        private static GameObject Panel(string name, GameObject parent, int id, string container, bool shown)
        {
            var panel = Ui.Add<BasePanel>(Ui.Obj(name, parent));
            panel.PanelID = id;
            panel.Container = Ui.Obj(container, panel.gameObject);
            panel.Container.SetActive(shown);
            return panel.Container;
        }

        /// <summary>
        /// A bar AnimateBar slides in at the screen's bottom edge when a bar action names it, and
        /// 100 lower, off the screen, otherwise; it starts shown or hidden.
        /// </summary>
        private static GameObject Bar(string name, GameObject parent, bool shown)
        {
            GameObject bar = Ui.Obj(name, parent);
            var animate = Ui.Add<AnimateBar>(bar);
            animate.BarTarget = Ui.Add<RectTransform>(bar);
            animate.DefaultPos = new Vector3(0f, 40f - Screen.height / 2f, 0f);
            animate.BarTarget.localPosition = animate.DefaultPos - new Vector3(0f, shown ? 0f : 100f, 0f);
            animate.Action = UIAction.CustomAction;
            animate.ID = BarActionID;
            return bar;
        }

        private static Text UpgradePrice(string name, GameObject parent, int id)
        {
            Text label = Ui.Text(name, parent, "+0");
            var price = Ui.Add<UpdateUpgradeprice>(label.gameObject);
            price.Action = UIAction.CustomAction;
            price.ID = id;
            return label;
        }

        /// <summary>
        /// The back button: BackButtonHandler (outside the canvas, so Escape also closes the car
        /// orbit) shows the back arrow, or the leave-app sign in the garage.
        /// </summary>
        private static void Back(GameObject parent)
        {
            UnityUIButton back = Send("Back", parent, "Back", UIAction.CustomAction, BackActionID);
            var handler = Ui.Add<BackButtonHandler>(Ui.Obj("BackHandler"));
            handler.Action = UIAction.CustomAction;
            handler.ID = BackActionID;
            handler.BackButtonBtn = back.GetComponent<Button>();
            handler.BackButtonImage = back.GetComponentInChildren<Text>(true).gameObject;
            handler.LeaveAppImage = Ui.Text("Back", back.gameObject, "Exit").gameObject;
        }

        /// <summary>
        /// The car chooser: a GaragePanel selection with Previous and Next buttons (slid aside with
        /// the upgrade bar) and BuyCars following the same selection.
        /// </summary>
        internal static GaragePanel CarChooser(GameObject parent, RaceGameDatabase database)
        {
            GameObject cars = Ui.Obj("Cars", parent);
            var chooser = Ui.Add<GaragePanel>(cars);
            chooser.Database = database;
            chooser.SelectionID = CarSelectionID;
            chooser.Loopable = true;
            var buy = Ui.Add<BuyCars>(cars);
            buy.Action = UIAction.Selection;
            buy.ID = CarSelectionID;
            GameObject arrows = Ui.Obj("Arrows", cars);
            Ui.Add<RectTransform>(arrows);
            var slide = Ui.Add<ShowHideButton>(arrows);
            slide.Action = UIAction.CustomAction;
            slide.ID = BarActionID;
            slide.NewValue = 1000f;
            Send("Previous", arrows, "<", UIAction.Selection, CarSelectionID).Selection = UISelection.Previous;
            Send("Next", arrows, ">", UIAction.Selection, CarSelectionID).Selection = UISelection.Next;
            return chooser;
        }

        /// <summary>The chosen car's name, price, lock, logo, stat texts and bars, and its Upgrade and Color buttons.</summary>
        internal static ShowCarInformation CarInformation(GameObject parent)
        {
            GameObject go = Ui.Obj("CarInfo", parent);
            var info = Ui.Add<ShowCarInformation>(go);
            info.Action = UIAction.Selection;
            info.ID = CarSelectionID;
            info.CarName = Ui.Text("CarName", go);
            info.CarLogo = Ui.Image("CarLogo", go);
            info.CarPrice = Ui.Text("CarPrice", go);
            info.CoinImage = Ui.Image("PriceCoin", go);
            info.LockImage = Ui.Image("Lock", go);
            info.LockImage.sprite = Ui.Sprite("Locked");
            info.DisabledCarPlane = Ui.Obj("DisabledCar", go);
            info.AccelerationText = Ui.Text("Acceleration", go);
            info.TopSpeedText = Ui.Text("TopSpeed", go);
            info.NitroPowerText = Ui.Text("Nitro", go);
            info.AccelerationSlider = Ui.Fill("AccelerationBar", go);
            info.AccelerationSliderPositiveValue = Ui.Image("AccelerationBarUp", go);
            info.AccelerationSliderNegativeValue = Ui.Image("AccelerationBarDown", go);
            info.TopSpeedSlider = Ui.Fill("TopSpeedBar", go);
            info.TopSpeedSliderPositiveValue = Ui.Image("TopSpeedBarUp", go);
            info.TopSpeedSliderNegativeValue = Ui.Image("TopSpeedBarDown", go);
            info.NitroPowerSlider = Ui.Fill("NitroBar", go);
            info.NitroPowerSliderPositiveValue = Ui.Image("NitroBarUp", go);
            info.NitroPowerSliderNegativeValue = Ui.Image("NitroBarDown", go);
            info.UpgradeButton = Btn("Upgrade", go, "Upgrade");
            info.ColorButton = Btn("Color", go, "Color");
            return info;
        }

        /// <summary>Each level group's button (ShowLevelGroupInformation) opens its list of levels.</summary>
        private static void Levels(GameObject parent, RaceGameDatabase database)
        {
            RaceLevelGroupConfig[] groups = database.GameProgressConfig.LevelGroups;
            GameObject[] lists = groups.Select(g => Hidden(Ui.Obj(g.LevelGroupName + "Levels", parent))).ToArray();
            int number = 0;
            for (int g = 0; g < groups.Length; g++)
            {
                GameObject list = lists[g];
                Button button = Btn(groups[g].LevelGroupName, parent, groups[g].LevelGroupName, () =>
                {
                    foreach (GameObject other in lists)
                        other.SetActive(other == list);
                });
                var group = Ui.Add<ShowLevelGroupInformation>(button.gameObject);
                group.Config = groups[g];
                group.LevelGroupImage = button.image;
                group.LevelGroupName = button.GetComponentInChildren<Text>(true);
                group.UnlockedImage = Ui.Sprite("Unlocked");
                group.LockedImage = Ui.Sprite("Locked");
                foreach (RaceLevelConfig level in groups[g].Levels)
                    Level(list, level, ++number);
            }
        }

        /// <summary>One level entry: its name, Play button and three stars.</summary>
        internal static ShowLevelInformation Level(GameObject parent, RaceLevelConfig config, int number)
        {
            GameObject go = Ui.Obj("Entry" + number, parent);
            var level = Ui.Add<ShowLevelInformation>(go);
            level.Config = config;
            level.LevelName = Ui.Text("Level" + number, go);
            level.PlayButton = Btn("Play" + number, go, "Play");
            level.StarsFilled = new[] { Ui.Fill("Star" + number + "a", go), Ui.Fill("Star" + number + "b", go), Ui.Fill("Star" + number + "c", go) };
            return level;
        }

        /// <summary>The store's services object: Store with its billing, ads and analytics.</summary>
        internal static Store Services(MonetizationDatabase monetization)
        {
            GameObject go = Ui.Obj("StoreServices");
            Ui.Add<Analytics>(go);
            var analytics = Ui.Add<AnaliticsBehaviour>(go);
            analytics.IsEnabled = true;
            // DEBUG logs the billing's answers (ready, cancelled, purchased).
            Ui.Add<UnibillerManager>(go).DEBUG = true;
            var store = Ui.Add<Store>(go);
            store.superSonic = Ui.Add<SuperSonicBehaviour>(go);
            store.analitics = analytics;
            store.IAPDisablesAds = true;
            return store;
        }

        /// <summary>
        /// One entry per IAP item, its texts filled as the store's Set Information leaves them, and
        /// the video and offer wall buttons.
        /// </summary>
        internal static void StoreItems(GameObject parent, Store store, MonetizationDatabase monetization)
        {
            IAPItem[] items = monetization.GetIAPItems();
            for (int i = 0; i < items.Length; i++)
            {
                int index = i;
                string n = (i + 1).ToString();
                var item = Ui.Add<IAPInformation>(Ui.Obj("Item" + n, parent));
                item.Store = store;
                item.ID = items[i].ID;
                item.TitleText = Ui.Text("Title" + n, item.gameObject, items[i].Name);
                item.DescriptionText = Ui.Text("Description" + n, item.gameObject, items[i].Description);
                item.PriceText = Ui.Text("Price" + n, item.gameObject, items[i].Price.ToString(System.Globalization.CultureInfo.InvariantCulture));
                item.NoAdsText = Ui.Text("NoAds" + n, item.gameObject, "No more ads");
                item.BuyButton = Btn("Buy" + n, item.gameObject, "Buy", () => store.BtnHandler(index));
            }
            Btn("Video", parent, "Watch a video: +" + monetization.GetAmountForWatchingVideo(), store.ShowVideo);
            Btn("OfferWall", parent, "Offers: +" + monetization.GetAmountForOfferWall(), store.ShowOfferWall);
        }

        /// <summary>A hidden pop-up shown by a notification with its ID, with a message and a closing button.</summary>
        private static BaseModularPanel Popup(string name, GameObject parent, int id, string message, string close)
        {
            CanvasGroup group = Ui.Group(name, parent);
            group.alpha = 0f;
            group.interactable = group.blocksRaycasts = false;
            var panel = Ui.Add<BaseModularPanel>(group.gameObject);
            panel.PanelID = id;
            panel.CanvasGroup = group;
            panel.Labels = new[] { Ui.Text(name.Replace("Popup", "Message"), group.gameObject, message) };
            panel.Buttons = new[] { Btn(close, group.gameObject, close, panel.Hide) };
            panel.Images = new Image[0];
            return panel;
        }

        /// <summary>The daily reward window: seven days, a Claim button, and the button that opens it.</summary>
        private static void DailyReward(Button show)
        {
            CanvasGroup group = Ui.Group("DailyReward", null);
            group.alpha = 0f;
            group.interactable = group.blocksRaycasts = false;
            var view = Ui.Add<DailyRewardView>(group.gameObject);
            view.CanvasGroup = group;
            view.ShowButton = show;
            view.ClaimButton = Btn("Claim", group.gameObject, "Claim");
            view.DisabledColor = Color.grey;
            view.BGColorEnabled = Color.yellow;
            const int days = 7;
            view.RewardIconImages = new Image[days];
            view.BorderImages = new Image[days];
            view.RewardTitleLabels = new Text[days];
            view.RewardAmountLabels = new Text[days];
            var mediator = Ui.Add<DailyRewardMediator>(group.gameObject);
            mediator.MaxDays = days;
            mediator.ResetAfterAbscence = true;
            mediator.ResetAfterMaxDays = true;
            mediator.Rewards = new RewardModel[days];
            for (int i = 0; i < days; i++)
            {
                string n = (i + 1).ToString();
                view.BorderImages[i] = Ui.Image("Border" + n, group.gameObject);
                view.RewardIconImages[i] = Ui.Image("Icon" + n, view.BorderImages[i].gameObject);
                view.RewardTitleLabels[i] = Ui.Text("Day" + n, view.BorderImages[i].gameObject);
                view.RewardAmountLabels[i] = Ui.Text("Reward" + n, view.BorderImages[i].gameObject);
                mediator.Rewards[i] = new RewardModel { Name = "Day " + n, Amount = 100 * (i + 1) };
            }
        }
    }
}
