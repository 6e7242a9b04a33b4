using RacingGameKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using VELVADOR.NFS;

namespace Example
{
    /// <summary>
    /// "RaceSplit": two players race side by side down a straight road, on RaceUI_SplitScreen.
    /// Each car has its own PlayerController and buttons (Throttle1, Brake1, Left1, Right1 and the
    /// same with 2); PlayerBridge frees the cars when the countdown ends.
    /// </summary>
    public static class SplitScreenScene
    {
        /// <summary>Metres from start to finish.</summary>
        private const float Length = 300f;

        public static void Register()
        {
            SceneManager.Register("RaceSplit", Build);
        }

        private static void Build()
        {
            GameObject managerObject = Ui.Obj("_RaceManager");
            Race_Manager manager = Ui.Add<Race_Manager>(managerObject);
            RaceUI_SplitScreen ui = Ui.Add<RaceUI_SplitScreen>(managerObject);
            ui._ShowWrongWay = true;
            manager.RacePlayers = 2;
            manager.Player1 = Player(1, -3f);
            manager.Player2 = Player(2, 3f);
            manager.FinishPoint = Ui.Obj("Finish");
            manager.FinishPoint.transform.position = new Vector3(0f, 0f, Length);

            // The race kit starts the race as the scene opens: both cars are on the grid already.
            manager.InitRace();
            manager.StartRace();
        }

        private static GameObject Player(int number, float x)
        {
            GameObject car = Prefabs.Car("Player" + number, "Player");
            car.transform.position = new Vector3(x, 0f, 0f);
            RCCCarControllerV2 carController = Ui.Add<RCCCarControllerV2>(car);
            Ui.Add<PlayerBridge>(car);

            GameObject controls = Ui.Obj("Controls" + number);
            PlayerController player = Ui.Add<PlayerController>(controls);
            player.CarController = carController;
            player.IsEnabled = true;
            RaceScene.Hold("Throttle" + number, controls, "Gas", player.ThrottlePressed, player.ThrottleReleased);
            RaceScene.Hold("Brake" + number, controls, "Brake", player.BrakePressed, player.BrakeReleased);
            RaceScene.Hold("Left" + number, controls, "<", player.SteerLeftPressed, player.SteerLeftReleased);
            RaceScene.Hold("Right" + number, controls, ">", player.SteerRightPressed, player.SteerRightReleased);
            return car;
        }
    }
}
