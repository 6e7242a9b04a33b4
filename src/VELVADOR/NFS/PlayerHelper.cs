/*
 * Prepares the player's car for a race and ties it to the race manager's state. Awake finds scene
 * objects by name, applies the bridge's current car configuration to the car, nitro and camera,
 * and passes the car and nitro to the player controller with control off. Update holds the car
 * still until the race is ready and started, enables control once, and hides the car shortly after
 * the race finishes.
 */
using RacingGameKit;
using UnityEngine;
using UnityEngine.UI;

namespace VELVADOR.NFS
{
	public class PlayerHelper : MonoBehaviour
	{
		RCCCarControllerV2 carController;
		NitroBehaviour nitroController;
        PlayerController playerController;
        Race_Camera raceCamera;
        RaceUI ui;
        VELVADOR.RGK.AdvancedAudio advancedAudio;
        Race_Manager raceManager;
        TorviMex.Racing.CarConfig carConfig;
        bool isStarted;

        VELVADOR.RGK.RGKBridge bridge;
        void Awake ()
        {
            advancedAudio = GetComponent<VELVADOR.RGK.AdvancedAudio>();
            carController = GetComponent<RCCCarControllerV2> ();
            nitroController = GetComponent<NitroBehaviour>();
            playerController = GameObject.Find("Controls").GetComponent<PlayerController>();
            raceCamera = GameObject.Find("_GameCamera").GetComponent<Race_Camera>();
            raceManager = GameObject.Find("_RaceManager").GetComponent<Race_Manager>();
            ui = raceManager.gameObject.GetComponent<RaceUI>();
            ui.SetPlayerRigidbody(GetComponent<Rigidbody>());
            bridge = GameObject.Find("RGKBridge").GetComponent<VELVADOR.RGK.RGKBridge>();

            // Must run after carController, nitroController and raceCamera are assigned above,
            // since SetCarConfig writes to all three.
            SetCarConfig(bridge.GetCurrentCarConfig());
            playerController.SetCarController(carController);
            playerController.SetNitroController(nitroController);

            // Control stays off until Update sees the race started.
            carController.canControl = false;
            carController.mobileController = true;
            carController._mobileControllerType = RCCCarControllerV2.MobileGUIType.Unity46Controller;

            if(TorviMex.Core.AudioHandler.GetMusicVolumeState())
            {
                carController.SetSoundState(true);
                advancedAudio.SetSoundState(true, 0.6f);
            } else
            {
                carController.SetSoundState(false);
                advancedAudio.SetSoundState(false, 0);
            }

            advancedAudio.SetupAudioSources();
            nitroController.SetAudio(advancedAudio);
        }

        void DelayedSetActive()
        {
            gameObject.SetActive(false);
        }

        void Update()
        {
            // Checked before the isStarted early return, so it runs on every frame, including
            // after the start; while the race is finished, another deactivation is scheduled on
            // each frame.
            if (raceManager.IsRaceFinished)
                Invoke("DelayedSetActive", 0.4f);
            if (isStarted)
                return;
            if (raceManager.IsRaceReady && raceManager.IsRaceStarted)
            {
                carController.canControl = true;
                playerController.IsEnabled = true;
                isStarted = true;
            }
            else
                GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);

            // Reached only before the start, because once isStarted is set Update returns above
            // and sound stops following the music setting.
            if (TorviMex.Core.AudioHandler.GetMusicVolumeState())
            {
                carController.SetSoundState(true);
                advancedAudio.SetSoundState(true, 0.6f);
            } else
            {
                carController.SetSoundState(false);
                advancedAudio.SetSoundState(false, 0);
            }
        }

        public void SetCarConfig(TorviMex.Racing.CarConfig config)
		{
            carConfig = config;
            float baseNitroPower = 10000;
            // Refreshes the stats before CarStatsWithUpgrades is read below.
            carConfig.UpdateStats();
            carController.engineTorque = carConfig.CarStatsWithUpgrades.EngineToqrue;
            carController.maxspeed = carConfig.CarStatsWithUpgrades.MaxSpeed;
            // Upgrade nitro adds to a fixed base; for example, a Nitro stat of 2500 gives a Power
            // of 12500.
            nitroController.Power = baseNitroPower + carConfig.CarStatsWithUpgrades.Nitro;

            carController.Init();
            raceCamera.TargetVehicle = transform;
		}
    }
}
