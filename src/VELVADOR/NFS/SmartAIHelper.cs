/*
 * Sets up an AI opponent car. Awake finds the bridge and race manager by object name, disables the
 * SmartAICar and passes it the current car config. Start applies the opponent's name, torque and
 * top speed (scaled by difficulty plus fixed bonuses) and its colour texture. Update holds the car
 * still until the race is ready and started, then enables it, gives it waypoints once and stops
 * checking.
 */
using UnityEngine;
using Race_Manager = RacingGameKit.Race_Manager;

namespace VELVADOR.NFS
{
	public class SmartAIHelper : MonoBehaviour
	{
		public AnimationCurve EngineTorqueCurve;
		public MeshRenderer mesh;
		private Material mat;

		private VELVADOR.RGK.RGKBridge bridge;
		private SmartAICar car;
		private Race_Manager raceManager;
		private RacingGameKit.Racer_Register register;
		bool isStarted;
		private TorviMex.Racing.CarConfig carConfig;
		private TorviMex.Racing.OpponentGenerator.OpponentInformation info;

		private float engineTorqueBonus = 200;

		private float maxSpeedBonus = 150;

		private void Awake()
		{
			car = GetComponent<SmartAICar>();
			bridge = GameObject.Find("RGKBridge").GetComponent<VELVADOR.RGK.RGKBridge>();
			raceManager = GameObject.Find("_RaceManager").GetComponent<Race_Manager>();
			register = GetComponent<RacingGameKit.Racer_Register>();
			// The car has to be fetched before this, because SetCarConfig calls car.Init.
			car.enabled = false;
			SetCarConfig(bridge.GetCurrentCarConfig());
		}

		
		void Start()
		{
			info = bridge.AskForOpponentInformation();
			register.RacerName = info.Name;
			register.IsPlayer = false;

			car.EngineTorqueCurve = EngineTorqueCurve;
			// For example, torque 300 with DifficultyFactor 0.8 gives 300 × 0.8 + 200 = 440. Max
			// speed follows the same pattern with a bonus of 150.
			car.EngineTorque = (float) carConfig.CarStatsWithUpgrades.EngineToqrue * info.DifficultyFactor + engineTorqueBonus;
			car.maxSpeed = (float) carConfig.CarStatsWithUpgrades.MaxSpeed * info.DifficultyFactor + maxSpeedBonus;
			mesh.material.SetTexture("_DetailAlbedoMap", info.ColorTex);
		}

		void Update()
		{
			if(isStarted)
				return;

			if(raceManager.IsRaceReady && raceManager.IsRaceStarted)
			{
				car.enabled = true;
				
				// When bridge is null, isStarted stays false, so this branch runs again on the
				// next frame.
				if(bridge == null)
					return;
				
				car.waypoints = bridge.GetWaypointsAsList(); 
				isStarted = true;
			}else
			{
                // Zeroing the velocity every frame before the start pins the car in place.
                GetComponent<Rigidbody>().velocity = new Vector3(0f,0f,0f);
			}
		}

		public void SetCarConfig(TorviMex.Racing.CarConfig config)
		{
			carConfig = config;
			car.Init();
		}
	}
}
