using System.Collections.Generic;
using System.Reflection;
using RacingGameKit;
using TorviMex.Racing;
using UnityEngine;
using UnityStandardAssets.Utility;
using VELVADOR.NFS;
using VELVADOR.RGK;

namespace Example
{
    /// <summary>
    /// The car prefabs the game's data names: the player's cars "Cars/PlayerCar1".. and the AI cars
    /// "Opponents/AICar1".., registered as resources.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>Size of a car's box collider: 2 m wide, 4.5 m long.</summary>
        public static readonly Vector3 CarSize = new Vector3(2f, 1.5f, 4.5f);

        public static void Register()
        {
            for (int i = 1; i <= 3; i++)
            {
                string name = "PlayerCar" + i;
                Resources.Register("Cars/" + name, Host.BuildPrefab(() => PlayerCar(name)));
            }
            Resources.Register("Opponents/AICar1", Host.BuildPrefab(() => SmartAI("AICar1")));
            Resources.Register("Opponents/AICar2", Host.BuildPrefab(() => SmartAI("AICar2")));
            Resources.Register("Opponents/AICar3", Host.BuildPrefab(() => TrackerAI("AICar3")));
        }

        /// <summary>A racing car's body: Rigidbody, box collider, Racer_Register and tag.</summary>
        public static GameObject Car(string name, string tag)
        {
            GameObject car = Ui.Obj(name);
            car.tag = tag;
            Ui.Add<Rigidbody>(car).mass = 1500f;
            Ui.Add<BoxCollider>(car).size = CarSize;
            Ui.Add<Racer_Register>(car);
            return car;
        }

        /// <summary>An audio clip asset (its name only: no sound here).</summary>
        public static AudioClip Clip(string name)
        {
            return new AudioClip { name = name };
        }

        /// <summary>The player's car.</summary>
        private static GameObject PlayerCar(string name)
        {
            GameObject car = Car(name, "Player");
            Ui.Add<RCCCarControllerV2>(car);
            Ui.Add<NitroBehaviour>(car);
            // PlayerHelper wakes before AdvancedAudio: it sets up the engine's channels, which
            // AdvancedAudio's Awake then hands to the RPM levels.
            Ui.Add<PlayerHelper>(car);
            EngineSound(Ui.Add<AdvancedAudio>(car));
            PlayerHealth health = Ui.Add<PlayerHealth>(car);
            health.MaxHealth = 100;
            health.CollisionForce = 15f;
            Ui.Add<SpeedPusher>(car);
            Upgrades(car).InRace = true;
            return car;
        }

        /// <summary>VisualUpgrade with five neon, exhaust, spoiler, tyre and rim choices.</summary>
        internal static VisualUpgrade Upgrades(GameObject car)
        {
            VisualUpgrade upgrade = Ui.Add<VisualUpgrade>(car);
            upgrade.Parent_Neon = Parts("Neon", car, 4, "Neon_Yellow", "Neon_White", "Neon_Red", "Neon_Green", "Neon_Blue");
            upgrade.Parent_Exhaust = Parts("Exhausts", car, 1, "Stock_Exhaust", "Tuner_Exhaust", "Side_Exhaust", "Race_Exhaust", "Front_Exhaust");
            upgrade.Parent_Spoilers = Parts("Spoilers", car, 1, Numbered("Spoiler_"));
            upgrade.Parent_Wheels = Ui.Obj("Wheels", car);
            for (int i = 1; i <= 4; i++)
                Parts("Wheel" + i, upgrade.Parent_Wheels, 1, Numbered("Tire_", "RIM_"));
            // What the editor's "Set All Objects" filled in from the parts' names.
            upgrade.SetAllObjects();
            return upgrade;
        }

        /// <summary>An AI car driven by SmartAICar, tuned by SmartAIHelper and held near the player by RubberBand.</summary>
        private static GameObject SmartAI(string name)
        {
            GameObject car = Car(name, "AI");
            // The car's own drag, which RubberBand raises while the car is far ahead.
            car.GetComponent<Rigidbody>().drag = 0.05f;
            Ui.Add<SmartAICar>(car);
            SmartAIHelper helper = Ui.Add<SmartAIHelper>(car);
            helper.EngineTorqueCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0.6f));
            helper.mesh = Ui.Add<MeshRenderer>(Ui.Obj("Body", car));
            Ui.Add<RubberBand>(car);
            Upgrades(car).IsOpponent = true;
            return car;
        }

        /// <summary>An AI car that follows the map's WaypointCircuit through UnityCarBridge.</summary>
        private static GameObject TrackerAI(string name)
        {
            GameObject car = Car(name, "AI");
            Ui.Add<WaypointProgressTracker>(car);
            Ui.Add<UnityCarBridge>(car);
            Upgrades(car).IsOpponent = true;
            return car;
        }

        /// <summary>Engine sound in three overlapping RPM levels, a nitro and a speed hiss clip.</summary>
        private static void EngineSound(AdvancedAudio audio)
        {
            audio.Nitro = Clip("Nitro");
            audio.SpeedHiss = Clip("SpeedHiss");
            Set(audio, "RevUpVolume", AnimationCurve.Linear(0f, 0.6f, 1f, 1f));
            Set(audio, "RevDownVolume", AnimationCurve.Linear(0f, 0.4f, 1f, 0.8f));
            Set(audio, "RPMLevels", new List<AdvancedAudio.RPMLevel> { Level("Low", 0f, 3000f), Level("Mid", 2500f, 5500f), Level("High", 5000f, 8000f) });
        }

        private static AdvancedAudio.RPMLevel Level(string name, float low, float high)
        {
            var level = new AdvancedAudio.RPMLevel();
            Set(level, "onSound", Clip(name + "On"));
            Set(level, "offSound", Clip(name + "Off"));
            Set(level, "rpmLow", low);
            Set(level, "rpmHigh", high);
            Set(level, "fadeCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            Set(level, "pitchCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            Set(level, "pitchMin", 0.8f);
            Set(level, "pitchMax", 1.5f);
            return level;
        }

        /// <summary>Sets a private serialized field, as the Inspector does.</summary>
        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>A parent holding <paramref name="copies"/> objects of each part name.</summary>
        private static GameObject Parts(string name, GameObject car, int copies, params string[] parts)
        {
            GameObject parent = Ui.Obj(name, car);
            foreach (string part in parts)
            {
                for (int i = 0; i < copies; i++)
                    Ui.Obj(part, parent);
            }
            return parent;
        }

        /// <summary>Each prefix numbered 1 to 5, the part choices VisualUpgrade knows.</summary>
        private static string[] Numbered(params string[] prefixes)
        {
            var names = new List<string>();
            foreach (string prefix in prefixes)
            {
                for (int i = 1; i <= 5; i++)
                    names.Add(prefix + i);
            }
            return names.ToArray();
        }
    }
}
