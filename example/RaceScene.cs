/*
 * Builds the "Race" scene in code when its registered builder runs. Build creates the loading
 * cover, HUD, race manager with its UI, cameras and radar, audio, analytics, a notification layer,
 * touch controls, the tutorial and the summary panel, then hands two maps and these references to
 * RGKBridge. Each map is built inactive and holds two RaceDirections that mirror each other along
 * z, two police cars and a stop sign. Small helpers create named, positioned or hidden objects;
 * Btn and Hold are internal because SplitScreenScene reuses them.
 */
using System.Collections.Generic;
using RacingGameKit;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using VELVADOR;
using VELVADOR.NFS;
using VELVADOR.RGK;
using Notifications = VELVADOR.NotificationSystem.NotificationSystem;

namespace Example
{
    /// <summary>
    /// The race scene "Race" that every level group names: two maps (MapID 0 and 1), each a straight
    /// road with a Normal and a Reversed direction, two police cars and a stop sign; the race manager
    /// with its screen and summary, the camera, the touch controls and the first race's tutorial.
    /// </summary>
    public static class RaceScene
    {
        /// <summary>Metres from start to finish.</summary>
        private const float Length = 500f;

        public static void Register()
        {
            // Build is passed as a delegate, not called, so the scene's objects are created each
            // time the callback is invoked.
            SceneManager.Register("Race", Build);
        }

        private static void Build()
        {
            // The cover is later given to RGKBridge as its LoadingScreen, so it must exist before
            // the bridge is built.
            CanvasGroup cover = Ui.Group("LoadingCover", null);
            Ui.Text("LoadingText", cover.gameObject, "Loading...");

            CanvasGroup hud = Ui.Group("HUD", null);
            // Race_Manager and RaceUI share one object, and the HUD texts below are RaceUI's
            // countdown, speed and place fields.
            GameObject managerObject = Ui.Obj("_RaceManager");
            Race_Manager manager = Ui.Add<Race_Manager>(managerObject);
            RaceUI ui = Ui.Add<RaceUI>(managerObject);
            ui.CountdownText = Ui.Text("Countdown", hud.gameObject);
            ui.SpeedText = Ui.Text("Speed", hud.gameObject);
            ui.PositionText = Ui.Text("Place", hud.gameObject);

            GameObject cameraObject = Ui.Obj("_GameCamera");
            // The map camera is placed 100 m above the origin and follows the game camera, and the
            // radar is centred on the same transform, so both track the camera rather than a car.
            Race_Camera raceCamera = Ui.Add<Race_Camera>(cameraObject);
            GameObject mapCamera = Ui.Obj("MapCamera");
            mapCamera.transform.position = new Vector3(0f, 100f, 0f);
            Ui.Add<CameraFollow>(mapCamera).Target = cameraObject.transform;
            Radar radar = Ui.Add<Radar>(Ui.Obj("Radar"));
            radar.centerObject = cameraObject.transform;
            radar.radarBG = Art("RadarBG");
            // Radar entries are matched by tag; "Police" is the tag Police gives each police car.
            radar.RadaObjects = new[]
            {
                new Radar.RComp { TagName = "AI", OnRadar = Art("AIBlip") },
                new Radar.RComp { TagName = "Police", OnRadar = Art("PoliceBlip") }
            };

            Ui.Add<SceneAudio>(Ui.Obj("SceneAudio"));
            // The siren is set to loop but not to play on awake, so it is silent until something
            // starts it.
            AudioSource siren = Ui.Add<PoliceSound>(Ui.Obj("PoliceSound")).GetComponent<AudioSource>();
            siren.clip = Prefabs.Clip("Siren");
            siren.loop = true;
            siren.playOnAwake = false;
            AnaliticsBehaviour analitics = Ui.Add<AnaliticsBehaviour>(Ui.Obj("Analitics"));
            Ui.Add<Analytics>(analitics.gameObject);
            analitics.IsEnabled = true;

            // The notification group starts at alpha 0 and blocks no input; Program's Visible
            // treats alpha 0 as hidden, so its message is not reported until the alpha is raised.
            CanvasGroup note = Ui.Group("Notification", null);
            note.alpha = 0f;
            note.interactable = note.blocksRaycasts = false;
            ShowNotification show = Ui.Add<ShowNotification>(note.gameObject);
            show.CanvasGroup = note;
            Notifications notifications = Ui.Add<Notifications>(note.gameObject);
            notifications.Notification = show;
            notifications.MessageText = Ui.Text("Message", note.gameObject);

            // The controls come first because the tutorial needs them and the nitro button;
            // RaceUI's Summary and SummaryPanel then point at the same object.
            GameObject nitro;
            Controls controls = TouchControls(hud.gameObject, out nitro);
            Tutorial(hud, controls, nitro);
            ui.Summary = Summary(analitics);
            ui.SummaryPanel = ui.Summary.gameObject;

            // The bridge is built last so that every reference it receives already exists. Map 1
            // sits 300 m to the side of map 0 so the two layouts do not overlap.
            RGKBridge bridge = Ui.Add<RGKBridge>(Ui.Obj("RGKBridge"));
            bridge.Maps = new[] { Map(0, 0f), Map(1, 300f) };
            bridge.LoadingScreen = cover;
            bridge.AnaliticsBehaviour = analitics;
            bridge.raceManager = manager;
            bridge.raceCamera = raceCamera;
        }

        /// <summary>
        /// "Controls": the PlayerController and Controls, the pedals, both steering sets (arrow
        /// buttons and screen halves) and the nitro button with its fill.
        /// </summary>
        private static Controls TouchControls(GameObject hud, out GameObject nitro)
        {
            // Parenting the controls under the HUD means a HUD alpha of 0 also hides them from
            // Program's Visible check.
            GameObject root = Ui.Obj("Controls", hud);
            PlayerController player = Ui.Add<PlayerController>(root);
            Controls controls = Ui.Add<Controls>(root);
            // Only the throttle's object is kept on Controls; the brake is wired solely through
            // its press and release callbacks.
            controls.ThrottlePedal = Hold("Throttle", root, "Gas", player.ThrottlePressed, player.ThrottleReleased).gameObject;
            Hold("Brake", root, "Brake", player.BrakePressed, player.BrakeReleased);
            controls.ArrowButtons = Steering("ArrowButtons", root, player, "Left", "Right");
            controls.TapAreas = Steering("TapAreas", root, player, "TapLeft", "TapRight");
            nitro = Hold("Nitro", root, "Nitro", player.NosPressed, player.NosReleased).gameObject;
            // The nitro fill starts full, so Program reports it as "NitroFill: 100%" (1 × 100,
            // rounded).
            player.FillImageNos = Ui.Fill("NitroFill", nitro);
            player.FillImageNos.fillAmount = 1f;
            return controls;
        }

        private static GameObject Steering(string name, GameObject parent, PlayerController player, string left, string right)
        {
            // The group object is returned so Controls can hold each steering set as one object.
            GameObject group = Ui.Obj(name, parent);
            Hold(left, group, "<", player.SteerLeftPressed, player.SteerLeftReleased);
            Hold(right, group, ">", player.SteerRightPressed, player.SteerRightReleased);
            return group;
        }

        /// <summary>
        /// RaceTutorial's canvas (hidden until its Start): one page a step, each with its text and
        /// its "…Ok" button (the Continue buttons), plus the unit and steering choices.
        /// </summary>
        private static void Tutorial(CanvasGroup hud, Controls controls, GameObject nitro)
        {
            // The tutorial canvas has no parent and starts at alpha 0, so none of its texts are
            // reported until the alpha is raised.
            CanvasGroup canvas = Ui.Group("Tutorial", null);
            canvas.alpha = 0f;
            GameObject root = canvas.gameObject;
            RaceTutorial tutorial = Ui.Add<RaceTutorial>(root);
            tutorial.Controls = controls;
            tutorial.Canvas_Tutorial = canvas;
            tutorial.Canvas_HUD = hud;
            tutorial.NitroButton = nitro;
            tutorial.BackGround = Ui.Image("Backdrop", root).gameObject;
            tutorial.SpeedUnitUsedColor = tutorial.ControlsUsedColor = Color.green;

            // Page's out parameter writes each Continue button straight into the tutorial's field.
            tutorial.StartScreen = Page("Welcome", root, "Welcome to your first race! Let's set up the game first.", out tutorial.Continue_Start);
            // The choice buttons are children of the page, so they are hidden and shown with it.
            GameObject units = tutorial.Choose_SpeedUnit = Page("Units", root, "Show your speed in km/h or in mph?", out tutorial.Continue_Metric);
            tutorial.MetricUnitButton = Btn("Km", units, "km/h");
            tutorial.ImperialUnitButton = Btn("Miles", units, "mph");
            GameObject scheme = tutorial.Choose_Controls = Page("Scheme", root, "How do you want to steer?", out tutorial.Continue_Controls);
            tutorial.Control1 = Btn("Tilt", scheme, "Tilt");
            tutorial.Control2 = Btn("Pedal", scheme, "Tilt and gas pedal");
            tutorial.Control3 = Btn("Arrows", scheme, "Arrow buttons");
            tutorial.Control4 = Btn("Tap", scheme, "Tap the sides");

            // HowTo itself is inactive, so a page inside it shows only when both the page and
            // HowTo are active.
            GameObject howTo = tutorial.Explains_Controls = Hidden(Ui.Obj("HowTo", root));
            tutorial.Explain_Controls_Start = Page("Intro", howTo, "Now let's learn how to drive.", out tutorial.Continue_Explain_Controls_Start);
            // Passing true lets GetComponentInChildren search the inactive page; it finds the
            // page's own text, created before the Ok button and its label.
            GameObject steering = tutorial.Explain_Controls_Steering = Page("Steering", howTo, string.Empty, out tutorial.Continue_Explain_Controls_Steering);
            tutorial.SteeringExplainLabel = steering.GetComponentInChildren<Text>(true);
            // The pictures are hidden separately, so making the page active does not show them.
            tutorial.ShowTilt = Hidden(Ui.Image("TiltPicture", steering).gameObject);
            tutorial.ShowTouch = Hidden(Ui.Image("ArrowsPicture", steering).gameObject);
            tutorial.ShowTap = Hidden(Ui.Image("TapPicture", steering).gameObject);
            GameObject pedals = tutorial.Explain_Controls_TrottleAndBrake = Page("Pedals", howTo, string.Empty, out tutorial.Continue_Explain_Controls_ThrottleAndBrake);
            tutorial.ThrottleAndBrakeExplainLabel = pedals.GetComponentInChildren<Text>(true);
            tutorial.Show_ThrottleAndBrake_Control1 = Hidden(Ui.Image("PedalsPicture1", pedals).gameObject);
            tutorial.Show_ThrottleAndBrake_Control2 = Hidden(Ui.Image("PedalsPicture2", pedals).gameObject);
            tutorial.Show_ThrottleAndBrake_Control3 = Hidden(Ui.Image("PedalsPicture3", pedals).gameObject);
            tutorial.Show_ThrottleAndBrake_Control4 = Hidden(Ui.Image("PedalsPicture4", pedals).gameObject);
            tutorial.Explain_Controls_End = Page("Ready", howTo, "That's all: win the race!", out tutorial.Continue_Explain_Controls_End);
            // The nitro tip hangs from the canvas root, not from HowTo, so it can show while HowTo
            // stays hidden.
            tutorial.Explains_Nitro = Page("NitroTip", root, "Hold the Nitro button for a boost; it refills while you let go.", out tutorial.Continue_Explain_Nitro);
        }

        /// <summary>A hidden tutorial page: its text "<paramref name="name"/>Text" and its button "<paramref name="name"/>Ok".</summary>
        private static GameObject Page(string name, GameObject parent, string text, out Button ok)
        {
            // The text is added before the button, which keeps it the first Text under the page
            // for the label lookups in Tutorial.
            GameObject page = Hidden(Ui.Obj(name, parent));
            Ui.Text(name + "Text", page, text);
            ok = Btn(name + "Ok", page, "Continue");
            return page;
        }

        /// <summary>
        /// The summary panel, inactive until RaceUI opens it: level, result, position, time, reward,
        /// stars, the buy hints and the Restart, Continue, Menu and DoubleReward buttons.
        /// </summary>
        private static SummaryScreen Summary(AnaliticsBehaviour analitics)
        {
            GameObject panel = Hidden(Ui.Obj("Summary"));
            SummaryScreen summary = Ui.Add<SummaryScreen>(panel);
            summary.LevelNameText = Ui.Text("Level", panel);
            summary.ResultText = Ui.Text("Result", panel);
            summary.PositionText = Ui.Text("Position", panel);
            summary.TimeText = Ui.Text("Time", panel);
            summary.RewardText = Ui.Text("Reward", panel);
            summary.StarFill1 = Ui.Fill("Star1", panel);
            summary.StarFill2 = Ui.Fill("Star2", panel);
            summary.StarFill3 = Ui.Fill("Star3", panel);
            summary.AnimateStars = true;
            // These hints are Texts, but only their GameObjects are stored, in the summary's image
            // fields.
            summary.CanUpgradeImage = Ui.Text("CanUpgrade", panel, "You can upgrade your car!").gameObject;
            summary.CanBuyCarImage = Ui.Text("CanBuyCar", panel, "You can buy a new car!").gameObject;
            // Each button is wired to its summary method as it is created; the Menu button is not
            // stored.
            summary.RestartButton = Btn("Restart", panel, "Restart", summary.Restart).gameObject;
            summary.ContinueButton = Btn("Continue", panel, "Continue", summary.Continue).gameObject;
            Btn("Menu", panel, "Menu", summary.ToMenu);
            summary.DoubleRewardGO = Btn("DoubleReward", panel, "Double the reward", summary.DoubleReward).gameObject;
            summary.analitics = analitics;
            // SuperSonic, Sounds and LoadingScreen are separate root objects rather than children
            // of the panel, so they stay active while the panel is hidden.
            summary.SuperSonic = Ui.Add<SuperSonicBehaviour>(Ui.Obj("SuperSonic"));
            summary.SuperSonic.Automatic = true;
            summary.SoundHandler = Ui.Add<OverAllSounds>(Ui.Obj("Sounds"));
            summary.LoadingScreen = Ui.Add<LoadingScreen>(Ui.Obj("LoadingScreen"));
            return summary;
        }

        /// <summary>
        /// A map, hidden until RGKBridge shows it: a road along z with both directions, a blockading
        /// police car, a chasing one and a stop sign on the player's lane.
        /// </summary>
        private static MapIDHandler Map(int id, float x)
        {
            // Children are placed with local positions, so moving the map root along x carries the
            // whole layout with it.
            GameObject root = Hidden(Ui.Obj("Map" + id));
            root.transform.position = new Vector3(x, 0f, 0f);
            MapIDHandler map = Ui.Add<MapIDHandler>(root);
            map.ID = id;
            // Normal runs from z 0 to 500 and Reversed from z 500 to 0, over the same road.
            map.NormalDirection = Direction("Normal", root, 0f, Length);
            map.ReversedDirection = Direction("Reversed", root, Length, 0f);
            // The blockade stands 12 m left at z 150 and the chaser 12 m right at z 300.
            Police("BlockadePolice", root, new Vector3(-12f, 0f, 150f), PolicePlayerTrigger.enPoliceType.Blockade);
            Police("ChaserPolice", root, new Vector3(12f, 0f, 300f), PolicePlayerTrigger.enPoliceType.Chaser);

            // At x −3 the sign lies on the lane of the player's spawn point set in Direction.
            GameObject sign = Point("StopSign", root, new Vector3(-3f, 0f, 350f), Quaternion.identity);
            // The trigger box is 1 m wide, 3 m tall and 1 m deep.
            BoxCollider box = Ui.Add<BoxCollider>(sign);
            box.isTrigger = true;
            box.size = new Vector3(1f, 3f, 1f);
            // The plain physics has no car body to knock the parts away, so the blast alone must.
            Ui.Add<StopSign>(sign).ExplosionPower = 1000f;
            // The pole and plate start kinematic.
            Ui.Add<Rigidbody>(Ui.Obj("Pole", sign)).isKinematic = true;
            Ui.Add<Rigidbody>(Ui.Obj("Plate", sign)).isKinematic = true;
            return map;
        }

        /// <summary>
        /// One direction from z <paramref name="from"/> to <paramref name="to"/>: the player's grid
        /// place (the first) on the left lane, the AI's on the right, whose waypoints run on past the
        /// finish.
        /// </summary>
        private static RaceDirection Direction(string name, GameObject map, float from, float to)
        {
            GameObject root = Ui.Obj(name, map);
            // ahead is +1 when the road runs toward larger z and −1 otherwise; Mathf.Sign gives +1
            // when from equals to.
            float ahead = Mathf.Sign(to - from);
            Quaternion facing = Quaternion.LookRotation(new Vector3(0f, 0f, ahead));
            var waypoints = new List<Vector3>();
            // Waypoints run 100 m apart on the x = 2 lane, up to 100 m past the finish: Normal
            // gets z 100, 200, …, 600; Reversed gets z 400, 300, …, 0, −100.
            for (float d = 100f; d <= Length + 100f; d += 100f)
                waypoints.Add(new Vector3(2f, 0f, from + d * ahead));

            var direction = new RaceDirection { Parent = root };
            // The first point, at x −3 on the start line, is the player's; the others are on the
            // right, two of them 8 m behind the start (z −8 for Normal, z 508 for Reversed).
            direction.SpawnPoints = Points("SpawnPoints", root, facing, new Vector3(-3f, 0f, from), new Vector3(2f, 0f, from),
                new Vector3(2f, 0f, from - 8f * ahead), new Vector3(6f, 0f, from - 8f * ahead));
            direction.WayPoints = Points("Waypoints", root, facing, waypoints.ToArray());
            // The circuit is added to the group after its points exist.
            direction.WaypointCircuit = Ui.Add<WaypointCircuit>(direction.WayPoints);
            // Two checkpoints: halfway (z 250 either way) and at the finish line; each receives a
            // CheckPointItem.
            direction.CheckPoints = Points("CheckPoints", root, facing, new Vector3(0f, 0f, (from + to) / 2f), new Vector3(0f, 0f, to));
            foreach (Transform point in direction.CheckPoints.transform)
                Ui.Add<CheckPointItem>(point.gameObject);
            direction.StartPoint = Point("Start", root, new Vector3(0f, 0f, from), facing);
            direction.FinishPoint = Point("Finish", root, new Vector3(0f, 0f, to), facing);
            return direction;
        }

        /// <summary>
        /// A police car beside the road with a trigger across it: the chaser follows the player who
        /// drives in, the blockade leaves once the player is through.
        /// </summary>
        private static void Police(string name, GameObject map, Vector3 place, PolicePlayerTrigger.enPoliceType type)
        {
            GameObject car = Point(name, map, place, Quaternion.identity);
            car.tag = "Police";
            Ui.Add<SmartAICar>(car);
            Ui.Add<BoxCollider>(car).size = Prefabs.CarSize;
            PoliceLights lights = Ui.Add<PoliceLights>(car);
            lights.RedLight = Ui.Obj("RedLight", car);
            lights.BlueLight = Ui.Obj("BlueLight", car);
            lights.RotationSpeed = 360f;

            // The trigger is offset by −place.x, which puts it on the road centre line: a car at x
            // −12 gets a trigger at local x +12. At 24 m wide it spans x −12 to 12, and it is 6 m
            // deep along z.
            GameObject zone = Point("Trigger", car, new Vector3(-place.x, 0f, 0f), Quaternion.identity);
            BoxCollider box = Ui.Add<BoxCollider>(zone);
            box.isTrigger = true;
            box.size = new Vector3(24f, 4f, 6f);
            Ui.Add<PolicePlayerTrigger>(zone).PoliceType = type;
        }

        /// <summary>
        /// Children are numbered from 1 in array order (SpawnPoints1, SpawnPoints2, …), so callers
        /// rely on the first place being the first child.
        /// </summary>
        private static GameObject Points(string name, GameObject parent, Quaternion facing, params Vector3[] places)
        {
            GameObject group = Ui.Obj(name, parent);
            for (int i = 0; i < places.Length; i++)
                Point(name + (i + 1), group, places[i], facing);
            return group;
        }

        /// <summary>
        /// Position and rotation are local, relative to the parent.
        /// </summary>
        private static GameObject Point(string name, GameObject parent, Vector3 place, Quaternion facing)
        {
            GameObject point = Ui.Obj(name, parent);
            point.transform.localPosition = place;
            point.transform.localRotation = facing;
            return point;
        }

        /// <summary>A Button with a label Text child of the same name.</summary>
        internal static Button Btn(string name, GameObject parent, string label, UnityAction onClick = null)
        {
            // onClick is optional; with null the button is created without a click listener here.
            Button button = Ui.Button(name, parent, onClick);
            Ui.Text(name, button.gameObject, label);
            return button;
        }

        /// <summary>A HoldButton with a label Text child of the same name.</summary>
        internal static HoldButton Hold(string name, GameObject parent, string label, UnityAction press, UnityAction release)
        {
            HoldButton button = Ui.Hold(name, parent, press, release);
            Ui.Text(name, button.gameObject, label);
            return button;
        }

        private static GameObject Hidden(GameObject go)
        {
            // Returns the object it receives, so creation and hiding fit in one expression.
            go.SetActive(false);
            return go;
        }

        private static Texture2D Art(string name)
        {
            // Each call makes a new 16×16 texture named for its use.
            return new Texture2D(16, 16) { name = name };
        }
    }
}
