/*
 * Produces a car's engine and effect sounds from an RCCCarControllerV2 on the same object. Engine
 * sound comes from an ordered list of RPM bands that alternate between two looping channels. On
 * each LateUpdate the band containing the current RPM is chosen, plus the next band when the two
 * overlap; pitch comes from the band's pitch curve, volume from the rev-up or rev-down curve, and
 * overlapping bands are cross-faded. Turbo, hiss, skid, backfire, nitro, gear-change and
 * brake-disc channels are child objects made by SetupAudioSources and driven by public methods.
 * The master volume from SetSoundState is 0 until that method is first called.
 */
using UnityEngine;

namespace VELVADOR.RGK
{
    public class AdvancedAudio : MonoBehaviour
    {
        /// <summary>
        /// Must be on the same GameObject. LateUpdate reads throttle, RPM, maximum RPM and speed
        /// from it every frame.
        /// </summary>
        private RCCCarControllerV2 carEngine;
        private AudioSource AudioChannel1;
        private AudioSource AudioChannel2;
        private AudioSource AudioChannelTurbo;
        private AudioSource AudioChannelHiss;
        private AudioSource AudioChannelSkid;
        private AudioSource AudioChannelBackfire;
        private AudioSource AudioChannelNos;
        private AudioSource AudioChannelGearChange;
        private AudioSource AudioChannelBrakeDisk;

        /// <summary>
        /// Slot 0 holds the band that contains the current RPM. Slot 1 holds the next band when the
        /// RPM has also reached that band's low end, and is null otherwise.
        /// </summary>
        private RPMLevelStage[] rpmLevelStages = new RPMLevelStage[2];

        private bool volumeState;
        /// <summary>
        /// Master volume from SetSoundState, 0 while the sound is off and until that is first
        /// called.
        /// </summary>
        private float volumeFactor;
        /// <summary>
        /// A value above zero selects the on-throttle clips and the RevUpVolume curve; zero or
        /// below selects the off clips and RevDownVolume.
        /// </summary>
        private float EngineThrottle;
        private float EngineRPM;

        [SmartAssembly.Attributes.DoNotObfuscate]
        [SerializeField]
        private System.Collections.Generic.List<RPMLevel> RPMLevels = new System.Collections.Generic.List<RPMLevel>();

        [SerializeField]
        private AnimationCurve RevUpVolume;

        [SerializeField]
        private AnimationCurve RevDownVolume;

        public AudioRolloffMode RolloffMode;

        /// <summary>
        /// When false, Awake creates no channels, so AudioChannel1 and AudioChannel2 stay null
        /// unless SetupAudioSources is called some other way, and the bands receive null sources.
        /// </summary>
        public bool AutomaticSetup;

        public float MinDistance = 1.0f;
        public float MaxDistance = 100f;

        public AudioClip TurboPopHigh;
        public AudioClip TurboWaste;
        public AudioClip Skid;
        public AudioClip SpeedHiss;
        public AudioClip BrakeDisk;
        public AudioClip BackfireShort;
        public AudioClip BackfireLong;
        public AudioClip Nitro;
        public AudioClip GearChange;

        /// <summary>
        /// Holds the pitch and volume worked out for one active band in the current frame; Update
        /// writes them to that band's source and does nothing while no band is assigned.
        /// </summary>
        public class RPMLevelStage
        {
            public float Pitch { get; set; }
            public float Volume { get; set; }

            public RPMLevel RPMLevel { get; set; }

            public void Update()
            {
                if (RPMLevel != null)
                {
                    RPMLevel.Source.volume = Volume;
                    RPMLevel.Source.pitch = Pitch;
                }
            }
        }

        /// <summary>
        /// A band covering RpmLow up to but not including RpmHigh, with separate clips for on and
        /// off throttle. Source is not serialized; Awake assigns it.
        /// </summary>
        [System.Serializable]
        public class RPMLevel
        {
            [SerializeField]
            private AudioClip offSound;
            [SerializeField]
            private AudioClip onSound;
            [SerializeField]
            private float rpmLow;
            [SerializeField]
            private float rpmHigh;
            [SerializeField]
            private AnimationCurve fadeCurve;
            /// <summary>
            /// Only written and read while two bands overlap; then LateUpdate overwrites it each
            /// frame.
            /// </summary>
            [SerializeField]
            private float currentFade;
            [SerializeField]
            private AnimationCurve pitchCurve;
            /// <summary>
            /// PitchMin is the pitch where PitchCurve gives 0, and PitchMax the pitch where it
            /// gives 1.
            /// </summary>
            [SerializeField]
            private float pitchMin;
            [SerializeField]
            private float pitchMax;

            public AnimationCurve FadeCurve
            {
                get
                {
                    return fadeCurve;
                }
            }

            public float CurrentFade
            {
                get
                {
                    return currentFade;
                }
                set
                {
                    currentFade = value;
                }
            }

            public AudioClip OffClip
            {
                get
                {
                    return offSound;
                }
            }

            public AudioClip OnClip
            {
                get
                {
                    return onSound;
                }
            }

            public AnimationCurve PitchCurve
            {
                get
                {
                    return pitchCurve;
                }
            }

            public float PitchMin
            {
                get
                {
                    return pitchMin;
                }
            }

            public float PitchMax
            {
                get
                {
                    return pitchMax;
                }
            }

            public float RpmLow
            {
                get
                {
                    return rpmLow;
                }
            }

            public float RpmHigh
            {
                get
                {
                    return rpmHigh;
                }
            }

            public AudioSource Source { get; set; }
		}

        void Awake()
        {
            carEngine = GetComponent<RCCCarControllerV2>();

            if (AutomaticSetup)
                SetupAudioSources();

            for (int i = 0; i < RPMLevels.Count; i++)
            {
                // Even indexes use channel 1 and odd indexes channel 2. With four bands, 0 and 2
                // share channel 1 and 1 and 3 share channel 2, so neighbouring bands that overlap
                // always play on separate sources.
                RPMLevels[i].Source = (i % 2 != 0) ? AudioChannel2 : AudioChannel1;
            }
            rpmLevelStages[0] = new RPMLevelStage();
            rpmLevelStages[1] = new RPMLevelStage();

            if (AudioChannel1 != null)
            {
                AudioChannel1.loop = true;
                // Both engine channels start silent; the first LateUpdate sets their volume.
                AudioChannel1.volume = 0f;
            }
            if (AudioChannel2 != null)
            {
                AudioChannel2.loop = true;
                AudioChannel2.volume = 0f;
            }
        }

        /// <summary>
        /// Creates one child object per channel at the car's local origin. Each gets its own
        /// AudioSource with the shared rolloff mode and distances. Engine channels 1 and 2 and the
        /// skid channel are always created; the others only when their clip is assigned, and
        /// backfire when either backfire clip is. Each call creates a new set of child objects and
        /// repoints the channel fields at them.
        /// </summary>
        public void SetupAudioSources()
        {
            GameObject AudioChannel1Object = new GameObject("audio_channel1");
            AudioChannel1Object.transform.parent = transform;
            AudioChannel1Object.transform.localPosition = Vector3.zero;
            AudioChannel1Object.transform.localRotation = Quaternion.identity;
            AudioChannel1Object.AddComponent(typeof(AudioSource));
            AudioChannel1Object.GetComponent<AudioSource>().loop = true;
            // Half the master volume, since both engine channels can be heard together during a
            // cross-fade.
            AudioChannel1Object.GetComponent<AudioSource>().volume = volumeFactor / 2;
            AudioChannel1 = AudioChannel1Object.GetComponent(typeof(AudioSource)) as AudioSource;
            AudioChannel1.playOnAwake = false;
            AudioChannel1.rolloffMode = RolloffMode;
            AudioChannel1.minDistance = MinDistance;
            AudioChannel1.maxDistance = MaxDistance;

            GameObject AudioChannel2Object = new GameObject("audio_channel2");
            AudioChannel2Object.transform.parent = transform;
            AudioChannel2Object.transform.localPosition = Vector3.zero;
            AudioChannel2Object.transform.localRotation = Quaternion.identity;
            AudioChannel2Object.AddComponent(typeof(AudioSource));
            AudioChannel2Object.GetComponent<AudioSource>().loop = true;
            AudioChannel2Object.GetComponent<AudioSource>().volume = volumeFactor / 2;
            AudioChannel2 = AudioChannel2Object.GetComponent(typeof(AudioSource)) as AudioSource;
            AudioChannel2.playOnAwake = false;
            AudioChannel2.rolloffMode = RolloffMode;
            AudioChannel2.minDistance = MinDistance;
            AudioChannel2.maxDistance = MaxDistance;

            if (TurboPopHigh != null)
            {
                GameObject AudioTurbo = new GameObject("audio_turbo");
                AudioTurbo.transform.parent = transform;
                AudioTurbo.transform.localPosition = Vector3.zero;
                AudioTurbo.transform.localRotation = Quaternion.identity;
                AudioTurbo.AddComponent(typeof(AudioSource));
                AudioTurbo.GetComponent<AudioSource>().loop = false;
                AudioTurbo.GetComponent<AudioSource>().volume = volumeFactor;
                AudioChannelTurbo = AudioTurbo.GetComponent(typeof(AudioSource)) as AudioSource;
                AudioChannelTurbo.playOnAwake = false;
                AudioChannelTurbo.rolloffMode = RolloffMode;
                AudioChannelTurbo.minDistance = MinDistance;
                AudioChannelTurbo.maxDistance = MaxDistance;
            }

            if (SpeedHiss != null)
            {
                GameObject AudioHiss = new GameObject("audio_hiss");
                AudioHiss.transform.parent = transform;
                AudioHiss.transform.localPosition = Vector3.zero;
                AudioHiss.transform.localRotation = Quaternion.identity;
                AudioHiss.AddComponent(typeof(AudioSource));
                AudioHiss.GetComponent<AudioSource>().loop = true;
                AudioHiss.GetComponent<AudioSource>().volume = 0f;
                AudioHiss.GetComponent<AudioSource>().pitch = 0f;
                AudioHiss.GetComponent<AudioSource>().clip = SpeedHiss;
                AudioChannelHiss = AudioHiss.GetComponent(typeof(AudioSource)) as AudioSource;
                // Hiss starts playing at once at volume and pitch 0; after that, ApplyHiss mutes
                // and unmutes it instead of stopping it.
                AudioChannelHiss.playOnAwake = true;
                AudioChannelHiss.Play();
                AudioChannelHiss.rolloffMode = RolloffMode;
                AudioChannelHiss.minDistance = MinDistance;
                AudioChannelHiss.maxDistance = MaxDistance;
            }

            GameObject AudioSkid = new GameObject("audio_skid");
            AudioSkid.transform.parent = transform;
            AudioSkid.transform.localPosition = Vector3.zero;
            AudioSkid.transform.localRotation = Quaternion.identity;
            AudioSkid.AddComponent(typeof(AudioSource));
            AudioSkid.GetComponent<AudioSource>().loop = true;
            AudioSkid.GetComponent<AudioSource>().volume = 0f;
            AudioSkid.GetComponent<AudioSource>().clip = Skid;
            AudioChannelSkid = AudioSkid.GetComponent(typeof(AudioSource)) as AudioSource;
            AudioChannelSkid.playOnAwake = true;
            // Skid plays from setup onward, even when Skid is null; UpdateSkidSound assigns the
            // clip again and restarts playback if it has stopped.
            AudioChannelSkid.Play();
            AudioChannelSkid.rolloffMode = RolloffMode;
            AudioChannelSkid.minDistance = MinDistance;
            AudioChannelSkid.maxDistance = MaxDistance;

            if (BackfireShort != null || BackfireLong != null)
            {
                GameObject AudioBackfire = new GameObject("audio_backfire");
                AudioBackfire.transform.parent = transform;
                AudioBackfire.transform.localPosition = Vector3.zero;
                AudioBackfire.transform.localRotation = Quaternion.identity;
                AudioBackfire.AddComponent(typeof(AudioSource));
                AudioBackfire.GetComponent<AudioSource>().loop = false;
                AudioBackfire.GetComponent<AudioSource>().volume = volumeFactor;
                // Defaults to the short clip; PopBackfire sets the clip before every play.
                AudioBackfire.GetComponent<AudioSource>().clip = BackfireShort;
                AudioChannelBackfire = AudioBackfire.GetComponent(typeof(AudioSource)) as AudioSource;
                AudioChannelBackfire.playOnAwake = false;
                AudioChannelBackfire.rolloffMode = RolloffMode;
                AudioChannelBackfire.minDistance = MinDistance;
                AudioChannelBackfire.maxDistance = MaxDistance;
            }

            if (Nitro != null)
            {
                GameObject AudioNITRO = new GameObject("audio_nitro");
                AudioNITRO.transform.parent = transform;
                AudioNITRO.transform.localPosition = Vector3.zero;
                AudioNITRO.transform.localRotation = Quaternion.identity;
                AudioNITRO.AddComponent(typeof(AudioSource));
                AudioNITRO.GetComponent<AudioSource>().loop = true;
                AudioNITRO.GetComponent<AudioSource>().volume = volumeFactor;
                AudioNITRO.GetComponent<AudioSource>().clip = Nitro;
                AudioChannelNos = AudioNITRO.GetComponent(typeof(AudioSource)) as AudioSource;
                AudioChannelNos.playOnAwake = false;
                AudioChannelNos.rolloffMode = RolloffMode;
                AudioChannelNos.minDistance = MinDistance;
                AudioChannelNos.maxDistance = MaxDistance;
            }

            if (GearChange != null)
            {
                GameObject AudioGearChange = new GameObject("audio_gearchange");
                AudioGearChange.transform.parent = transform;
                AudioGearChange.transform.localPosition = Vector3.zero;
                AudioGearChange.transform.localRotation = Quaternion.identity;
                AudioGearChange.AddComponent(typeof(AudioSource));
                AudioGearChange.GetComponent<AudioSource>().loop = false;
                // Gear-change volume is fixed at 1. It does not follow volumeFactor, and
                // SetSoundState does not change it.
                AudioGearChange.GetComponent<AudioSource>().volume = 1;
                AudioChannelGearChange = AudioGearChange.GetComponent(typeof(AudioSource)) as AudioSource;
                AudioChannelGearChange.playOnAwake = false;
                AudioChannelGearChange.rolloffMode = RolloffMode;
                AudioChannelGearChange.minDistance = MinDistance;
                AudioChannelGearChange.maxDistance = MaxDistance;
            }
            
            if (BrakeDisk != null)
            {
                GameObject AudioBrakedisk = new GameObject("audio_brakedisk");
                AudioBrakedisk.transform.parent = transform;
                AudioBrakedisk.transform.localPosition = Vector3.zero;
                AudioBrakedisk.transform.localRotation = Quaternion.identity;
                AudioBrakedisk.AddComponent(typeof(AudioSource));
                AudioBrakedisk.GetComponent<AudioSource>().loop = true;
                // ApplyBrakeDisk overwrites this with its Brake argument every time it is called.
                AudioBrakedisk.GetComponent<AudioSource>().volume = volumeFactor;
                AudioBrakedisk.GetComponent<AudioSource>().clip = BrakeDisk;
                AudioChannelBrakeDisk = AudioBrakedisk.GetComponent(typeof(AudioSource)) as AudioSource;
                AudioChannelBrakeDisk.playOnAwake = false;
                AudioChannelBrakeDisk.rolloffMode = RolloffMode;
                AudioChannelBrakeDisk.minDistance = MinDistance;
                AudioChannelBrakeDisk.maxDistance = MaxDistance;
            }
        }

        /// <summary>
        /// LateUpdate runs after every Update in the frame, so the controller's throttle and RPM
        /// for this frame are already set.
        /// </summary>
        void LateUpdate()
        {
            EngineThrottle = carEngine.motorInput;
            EngineRPM = carEngine.EngineRPM;

            for (int i = 0; i < RPMLevels.Count; i++)
            {
                // If no band contains the RPM (below the first band or at or above the last band's
                // RpmHigh), both stages keep their bands from the previous frame.
                if (EngineRPM >= RPMLevels[i].RpmLow && EngineRPM < RPMLevels[i].RpmHigh)
                {
                    // Example: with band 0 covering 800 to 3000 and band 1 covering 2500 to 5000,
                    // an RPM of 2700 puts band 0 in slot 0 and band 1 in slot 1, and both sources
                    // are unmuted.
                    if (i < RPMLevels.Count - 1 && EngineRPM >= RPMLevels[i + 1].RpmLow)
                    {
                        rpmLevelStages[0].RPMLevel = RPMLevels[i];
                        rpmLevelStages[0].RPMLevel.Source.mute = false;
                        rpmLevelStages[1].RPMLevel = RPMLevels[i + 1];
                        rpmLevelStages[1].RPMLevel.Source.mute = false;
                    }
                    else
                    {
                        rpmLevelStages[0].RPMLevel = RPMLevels[i];
                        rpmLevelStages[1].RPMLevel = null;

                        // With only one band active, the other channel is muted if it is still
                        // playing, so the previous band stops being heard; it is muted rather than
                        // stopped.
                        if (rpmLevelStages[0].RPMLevel.Source == AudioChannel1 && AudioChannel2.isPlaying)
                        {
                            AudioChannel1.mute = false;
                            AudioChannel2.mute = true;
                        }
                        else if (rpmLevelStages[0].RPMLevel.Source == AudioChannel2 && AudioChannel1.isPlaying)
                        {
                            AudioChannel1.mute = true;
                            AudioChannel2.mute = false;
                        }
                    }
                    break;
                }
            }

            for (int i = 0; i < rpmLevelStages.Length; i++)
            {
                RPMLevelStage rpmLevelStage = rpmLevelStages[i];
                RPMLevel level = rpmLevelStage.RPMLevel;

                if (level != null)
                {
                    // Clamping keeps rpmPosition between 0 and 1. Example: a band from 1000 to
                    // 3000 with pitch from 0.8 to 1.6 at 2000 RPM gives position 0.5, which on a
                    // linear curve gives pitch 0.8 + 0.8 × 0.5 = 1.2.
                    float clampedRpm = Mathf.Clamp(EngineRPM, level.RpmLow, level.RpmHigh);

                    float rpmRange = level.RpmHigh - level.RpmLow;
                    float rpmPosition = (clampedRpm - level.RpmLow) / rpmRange;

                    float pitchRange = level.PitchMax - level.PitchMin;
                    rpmLevelStage.Pitch = level.PitchMin + pitchRange * level.PitchCurve.Evaluate(rpmPosition);

                    if (EngineThrottle > 0)
                        level.Source.clip = level.OnClip;
                    else
                        level.Source.clip = level.OffClip;
                    // Starts at half the master volume and is then scaled by a curve. Example:
                    // volumeFactor 1 off throttle, with RevDownVolume giving 0.8, yields 0.5 × 0.8
                    // × 0.9 = 0.36.
                    rpmLevelStage.Volume = volumeFactor / 2;

                    if (EngineThrottle > 0)
                        rpmLevelStage.Volume *= RevUpVolume.Evaluate(EngineRPM / carEngine.maxEngineRPM) * 1f;
                    else
                        rpmLevelStage.Volume *= RevDownVolume.Evaluate(EngineRPM / carEngine.maxEngineRPM) * 0.9f;

                    // Starts playback whenever the source has stopped, so the first frame in a
                    // band begins its sound.
                    if (!level.Source.isPlaying)
                    {
                        level.Source.Play();
                    }
                }
            }

            if (rpmLevelStages[0].RPMLevel != null && rpmLevelStages[1].RPMLevel != null)
            {
                // The overlap width is the lower band's RpmHigh minus the upper band's RpmLow.
                // Example: an overlap from 2500 to 3000 is 500 wide, and at 2750 RPM the position
                // is 0.5.
                float rpmRangeF = rpmLevelStages[0].RPMLevel.RpmHigh - rpmLevelStages[1].RPMLevel.RpmLow;
                float rpmPositionF = (EngineRPM - rpmLevelStages[1].RPMLevel.RpmLow) / rpmRangeF;

                // Both fade values come from the lower band's FadeCurve, evaluated mirrored. At
                // the start of the overlap the lower band gets FadeCurve(1) and the upper band
                // FadeCurve(0), so the lower band fades out as the upper fades in.
                rpmLevelStages[0].RPMLevel.CurrentFade = rpmLevelStages[0].RPMLevel.FadeCurve.Evaluate(1f - rpmPositionF);
                rpmLevelStages[1].RPMLevel.CurrentFade = rpmLevelStages[0].RPMLevel.FadeCurve.Evaluate(rpmPositionF);

                rpmLevelStages[0].Volume *= rpmLevelStages[0].RPMLevel.CurrentFade;
                rpmLevelStages[1].Volume *= rpmLevelStages[1].RPMLevel.CurrentFade;
            }

            // Volume and pitch reach the sources only here, after the fade has been applied; an
            // empty slot leaves its source untouched.
            rpmLevelStages[0].Update();
            rpmLevelStages[1].Update();

            ApplyHiss();
        }

        /// <summary>
        /// Above speed 120 the hiss is unmuted, with volume and pitch both set to speed/150 and
        /// pitch capped at 1.5. Example: speed 135 gives 0.9 for both, and the pitch cap is reached
        /// from speed 225 upward.
        /// </summary>
        private void ApplyHiss()
		{
            if (SpeedHiss != null)
            {
                if (carEngine.speed > 120f)
                {
                    AudioChannelHiss.mute = false;
                    AudioChannelHiss.volume = carEngine.speed / 150f;
                    if (AudioChannelHiss.volume < 0.4) AudioChannelHiss.volume = 0.4f;
                    AudioChannelHiss.pitch = carEngine.speed / 150f;
                    if (AudioChannelHiss.pitch < 0.5f) AudioChannelHiss.pitch = 0.5f;
                    if (AudioChannelHiss.pitch > 1.5f) AudioChannelHiss.pitch = 1.5f;
                }
                else
                {
                    AudioChannelHiss.mute = true;
                }
            }
        }

        /// <summary>
        /// A value above 0.9 plays TurboPopHigh, a value from 0.5 to 0.9 plays TurboWaste, and a
        /// lower value plays nothing. Both clips must be set, and a clip that is already playing is
        /// not restarted.
        /// </summary>
        public void PopTurbo(float TurboValue)
        {
            if (TurboPopHigh != null && TurboWaste != null)
            {
                bool turboActive = true;

                if (TurboValue > 0.9f)
                    AudioChannelTurbo.clip = TurboPopHigh;
                else if (TurboValue >= 0.5f && TurboValue <= 0.9f)
                    AudioChannelTurbo.clip = TurboWaste;
                else
                    turboActive = false;

                if (!AudioChannelTurbo.isPlaying && turboActive)
                    AudioChannelTurbo.Play();
            }
        }

        public void PopGear()
        {
            if (GearChange != null && AudioChannelGearChange != null)
            {
                AudioChannelGearChange.clip = GearChange;
                AudioChannelGearChange.Play();
            }
        }
        
        /// <summary>
        /// Brake is used directly as the volume and bypasses the master volume. A value above 0
        /// starts a stopped sound, exactly 0 stops it, and a negative value neither starts nor
        /// stops it.
        /// </summary>
        public void ApplyBrakeDisk(float Brake)
        {
            if (AudioChannelBrakeDisk != null)
            {
                AudioChannelBrakeDisk.volume = Brake;
                if (!AudioChannelBrakeDisk.isPlaying && Brake > 0) AudioChannelBrakeDisk.Play();
                else if (Brake == 0) AudioChannelBrakeDisk.Stop();
            }
        }

        /// <summary>
        /// Only calls Play or Stop when the requested state differs from the current one, so
        /// calling this every frame does not restart the loop.
        /// </summary>
        public void ApplyNitro(bool IsUsing)
        {
            if (AudioChannelNos != null)
            {
                if (IsUsing && !AudioChannelNos.isPlaying) AudioChannelNos.Play();
                else if (!IsUsing && AudioChannelNos.isPlaying) AudioChannelNos.Stop();
            }
        }

        /// <summary>
        /// Returns whether the backfire channel is playing after the call, and false when no
        /// backfire channel was created; a sound that is already playing is not restarted.
        /// </summary>
        public bool PopBackfire(bool IsLong)
        {
            if (AudioChannelBackfire != null)
            {
                if (IsLong)
                    AudioChannelBackfire.clip = BackfireLong;
                else
                    AudioChannelBackfire.clip = BackfireShort;
                if (!AudioChannelBackfire.isPlaying) AudioChannelBackfire.Play();
                return AudioChannelBackfire.isPlaying;
            }
            return false;
        }

        private void Update()
        {
        }

        /// <summary>
        /// Needs AudioChannelSkid, which exists only after SetupAudioSources has run.
        /// </summary>
        public void UpdateSkidSound()
        {
            AudioChannelSkid.clip = Skid;
            if (!AudioChannelSkid.isPlaying) AudioChannelSkid.Play();
        }

        public void SetSoundState(bool state, float volume)
        {
            volumeState = state;
            // When state is false the master volume becomes 0 whatever volume is passed. The
            // engine channels pick up the new value on the next LateUpdate.
            volumeFactor = volumeState ? volume : 0f;

            // The effect channels take the master volume as it changes, not only at setup.
            if (AudioChannelTurbo != null) AudioChannelTurbo.volume = volumeFactor;
            if (AudioChannelBackfire != null) AudioChannelBackfire.volume = volumeFactor;
            if (AudioChannelNos != null) AudioChannelNos.volume = volumeFactor;
        }
    }
}
