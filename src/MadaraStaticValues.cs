/*
 * Holds the tuning numbers for one playable character as compile-time constants and static
 * readonly arrays, grouped by ability under the section comments: climbing, a dance counter, five
 * numbered skills, a gauge with armor values, partial and perfect forms, and a nested slash-offset
 * struct. No code here reads or changes any value; the class only supplies them. C# copies const
 * values into each caller at compile time, so editing one needs its callers rebuilt. The arrays
 * are read at run time, and their elements stay writable.
 */
using UnityEngine;

namespace MadaraMod.Survivors.Madara
{
    public static class MadaraStaticValues
    {
        public const float modelScale = 1.17f;

        public const float climbSpeedCoefficient = 1.25f;
        public const float climbWallDistance = 0.6f;
        public const float climbLedgeBoost = 9f;

        // dance
        public const float danceLifetime = 10f;
        /// <summary>
        /// The dance values split into floats measured in time and two ints; at dancePerBlock 1,
        /// sixty steps reach danceMax.
        /// </summary>
        public const float danceEnemyInterval = 0.25f;
        public const float danceHold = 3f;
        public const float danceDecay = 1f;
        public const int danceMax = 60;
        public const int dancePerBlock = 1;

        // 1 - hidden blade swing
        public static readonly float[][] swingDamage =
        {
            new[] { 2.3f },
            new[] { 2.0f },
            new[] { 1.6f, 1.6f },
            new[] { 3.3f }
        };
        /// <summary>
        /// swingDurations has one entry per row of swingDamage, four in all, so code that indexes
        /// both by the same swing needs the lengths kept equal. The third row holds two values, 1.6
        /// each, for 3.2 across that swing. Readonly fixes only the array reference, so any caller
        /// can overwrite an element.
        /// </summary>
        public static readonly float[] swingDurations = { 0.62f, 0.55f, 0.75f, 0.82f };
        public const float swingReach = 5.5f;
        public const float spinRadius = 5f;
        public const float gustDamage = 2f;
        public const float gustReach = 11f;
        public const float gustForce = 2400f;
        /// <summary>
        /// gustAloftPitch and fireAloftPitch are both 0.26, but they are separate constants, so
        /// changing one leaves the other as it is.
        /// </summary>
        public const float gustAloftPitch = 0.26f;
        public const float gustAloftReach = 2f;
        public const float airSwingDamage = 2.5f;
        public const float airSwingDuration = 0.5f;

        // 2 - aerial dive
        public const float diveAimAngle = 40f;
        /// <summary>
        /// diveSpeed times diveMaxDuration gives 46 × 1.6 = 73.6 units, the distance covered at
        /// that speed over the full duration.
        /// </summary>
        public const float diveSpeed = 46f;
        public const float diveMaxDuration = 1.6f;
        public const float diveDamage = 6.5f;
        public const float diveRadius = 7f;

        // 3 - great fireball
        public const float fireCooldown = 4.5f;
        public const float fireSealTime = 0.42f;
        public const float fireWidth = 14f;
        public const float fireHeight = 6f;
        public const float fireDepth = 3f;
        public const float fireSpeed = 24f;
        /// <summary>
        /// At fireSpeed, fireRange is crossed in 32 / 24 ≈ 1.33 seconds.
        /// </summary>
        public const float fireRange = 32f;
        public const float fireDamage = 5.5f;
        public const float fireWaveInterval = 0.25f;

        /// <summary>
        /// fireTongues and fireExtraWaves are ints, both 6, unlike the float sizes and times around
        /// them.
        /// </summary>
        public const int fireTongues = 6;
        public const float fireStagger = 1.4f;
        public const float fireFan = 2.6f;
        public const float fireSpread = 0.22f;
        public const int fireExtraWaves = 6;
        public const float fireAloftPitch = 0.26f;
        public const float fireExtraDamage = 1.3f;

        public const float fireScreenWidth = 20f;
        public const float fireScreenHeight = 12f;
        public const float fireScreenSpread = 0.3f;
        public const float fireScreenBorn = 0.12f;
        public const float fireScreenAhead = 6f;
        public const float fireScreenSlow = 1f;

        // 4 - gaeshi
        public const float gaeshiCooldown = 8f;
        public const float gaeshiRaiseTime = 0.2f;
        public const float gaeshiMaxHold = 2f;
        public const float gaeshiMinHold = 0.25f;
        public const float gaeshiSwingTime = 0.4f;
        public const float gaeshiArc = 75f;
        public const float gaeshiReflectReach = 2f;
        public const float gaeshiReflectRadius = 4.5f;
        public const float gaeshiReflectMultiplier = 2f;
        public const float gaeshiReflectMax = 15f;
        public const float gaeshiGustDamage = 4f;
        public const float gaeshiGustReach = 13f;
        public const float gaeshiGustForce = 3600f;
        /// <summary>
        /// gaeshiChargeMax of 100 is a whole multiple of gaeshiChargePerBlow (25 × 4), but not of
        /// gaeshiChargePerShot: 33 × 3 is 99, leaving 1 short.
        /// </summary>
        public const int gaeshiChargePerBlow = 4;
        public const int gaeshiChargePerShot = 3;
        public const int gaeshiChargeMax = 100;
        public const float gaeshiChargeDamage = 0.05f;
        public const float gaeshiChargeReach = 0.013f;
        public const float gaeshiChargeForce = 0.02f;
        /// <summary>
        /// gaeshiChargeStun is an int, 25, one quarter of gaeshiChargeMax.
        /// </summary>
        public const int gaeshiChargeStun = 25;
        public const float gaeshiSlow = 0.25f;
        public const float gaeshiStrideSpeed = 0.3f;
        public const float gaeshiStrideDuration = 3f;

        // 5 - meteor strike
        public const float meteorCooldown = 14f;
        public const float meteorSmallCooldown = 10f;
        public const float meteorCastTime = 0.45f;
        public const float meteorFallTime = 1.25f;
        public const float meteorHeight = 75f;
        public const float meteorBehind = 35f;
        public const float meteorRange = 120f;
        public const float meteorAimAngle = 12f;
        public const float meteorLockAngle = 10f;
        public const float meteorAloft = 4f;
        public const float meteorDamage = 11f;
        /// <summary>
        /// If meteorDamagePerDance were added once per dance up to danceMax of 60, it would add 60
        /// × 0.02 = 1.2 to meteorDamage's 11.
        /// </summary>
        public const float meteorDamagePerDance = 0.02f;
        public const float meteorRadius = 11.4f;
        /// <summary>
        /// meteorRadiusPerDance is one hundredth of meteorRadius, and meteorMaxRadius is exactly
        /// twice meteorRadius. So 11.4 + 100 × 0.114 = 22.8 lands on the max after a hundred steps,
        /// while sixty steps give 11.4 + 6.84 = 18.24.
        /// </summary>
        public const float meteorRadiusPerDance = 0.114f;
        public const float meteorMaxRadius = 22.8f;
        public const float meteorSecondRadius = 0.9684211f;
        public const float meteorForce = 2500f;
        /// <summary>
        /// meteorSecondAt and perfectLevel are both the int 20 but are declared separately.
        /// </summary>
        public const int meteorSecondAt = 20;
        /// <summary>
        /// meteorAimRange equals meteorRange, both 120, as two separate constants.
        /// </summary>
        public const float meteorAimRange = 120f;
        public const float meteorAimMaxTime = 6f;
        public const float meteorSecondWait = 1f;
        public const float meteorSecondFall = 1.6f;
        public const float meteorRestTime = 2.6f;
        public const float meteorSecondSize = 2f;

        // the Susanoo gauge
        public const float gaugeMax = 100f;
        /// <summary>
        /// enterThreshold is one fifth of gaugeMax.
        /// </summary>
        public const float enterThreshold = 20f;
        /// <summary>
        /// At 5 per second, a full gaugeMax of 100 would drain in 20 seconds, and the
        /// enterThreshold of 20 would drain in 4.
        /// </summary>
        public const float drainPerSecond = 5f;
        public const float formPower = 1.28f;
        /// <summary>
        /// perfectFormPower is 1.125 times formPower: 1.44 / 1.28.
        /// </summary>
        public const float perfectFormPower = 1.44f;
        public const float gaugePerDance = 1.5f;
        public const float gaugePerKill = 2f;
        public const float leftoverPerDance = 2f;
        public const int perfectLevel = 20;

        /// <summary>
        /// Both armor values are plain floats, and perfectArmor exceeds susanooArmor by 20.
        /// </summary>
        public const float susanooArmor = 60f;
        public const float perfectArmor = 80f;

        public const float enterDuration = 0.6f;
        public const float exitDuration = 0.45f;

        // the partial forms
        public const float armReach = 8f;
        public const float halfReachDamage = 9f;
        public const float halfReachCooldown = 6f;
        public const float halfReachLength = 16f;
        public const float halfReachWidth = 6f;
        public const float halfReachDuration = 0.9f;
        /// <summary>
        /// Every Share constant and every HitShare array entry in this class lies between 0.3 and
        /// 0.7.
        /// </summary>
        public const float halfReachHitShare = 0.4f;
        public const float halfFlightLength = 34f;
        /// <summary>
        /// At halfFlightSpeed, halfFlightLength takes 34 / 75 ≈ 0.45 seconds.
        /// </summary>
        public const float halfFlightSpeed = 75f;
        public const float halfFlightDamage = 5f;
        public const float halfBurstDamage = 4f;
        public const float halfBurstRadius = 6f;
        // takedown
        public const float grabDamage = 5.5f;
        public const float grabCooldown = 8f;
        public const float grabRange = 30f;
        public const float grabDuration = 1f;
        public const float grabShare = 0.5f;
        public const float grabStun = 1.5f;
        /// <summary>
        /// grabSpinStart is below grabSpinEnd, and both are below grabDuration of 1, so the pair
        /// reads as a window inside that duration.
        /// </summary>
        public const float grabSpinStart = 0.3f;
        public const float grabSpinEnd = 0.85f;
        public const float grabSpinRadius = 14f;
        public const float grabReach = 40f;
        /// <summary>
        /// grabAimAngle, meteorAimAngle and spikeAngle all hold 12 as three separate constants.
        /// </summary>
        public const float grabAimAngle = 12f;
        public const float halfFlightMaxPitch = 80f;
        public const float grabHold = 0.75f;
        public const float grabHoldGap = 2.2f;
        public const float magatamaDamage = 6f;
        /// <summary>
        /// magatamaCount is an int, 5, against bigMagatamaCount's 3 further down.
        /// </summary>
        public const int magatamaCount = 5;
        public const float magatamaRadius = 6f;
        public const float magatamaSpeed = 70f;
        public const float magatamaCooldown = 12f;
        public const float magatamaDuration = 1.15f;
        public const float magatamaShare = 0.42f;

        // the perfect giant seal - wood
        public const float woodAhead = 3.5f;
        public const float rootLength = 24f;
        /// <summary>
        /// rootLength2 is shorter than rootLength, 19.5 against 24.
        /// </summary>
        public const float rootLength2 = 19.5f;
        public const float branchLength = 13f;
        public const float rootWidth = 4f;
        public const float rootHeight = 6f;
        public const float spikeRange = 30f;
        public const float spikeAngle = 12f;
        public const float spikeAhead = 6f;
        public const float spikeRadius = 4.5f;
        public const float spikeLift = 2600f;
        public const float thicketLength = 19f;
        public const float thicketWidth = 8f;
        public const float thicketStand = 0.9f;
        public const float woodBindTime = 1.5f;
        public const float woodAirLength = 20f;
        public const float woodAirMaxDive = 70f;

        public const float forestDamage = 7f;
        public const float forestCooldown = 7f;
        public const float forestRange = 45f;
        public const float forestRadius = 10f;
        public const float forestDuration = 0.75f;
        public const float forestShare = 0.35f;
        public const float forestStand = 1.6f;
        // the dragon fireball volley
        public const float goryukaDamage = 4.5f;
        public const float goryukaRadius = 9f;
        public const float goryukaPillarDamage = 1.6f;
        public const float goryukaPillarRadius = 5f;
        public const float goryukaScatter = 7.5f;
        public const float goryukaCooldown = 7f;
        public const float goryukaRange = 70f;
        public const float goryukaAngle = 10f;
        /// <summary>
        /// At goryukaSpeed, goryukaRange takes 70 / 60 ≈ 1.17 seconds.
        /// </summary>
        public const float goryukaSpeed = 60f;
        public const float goryukaBallSize = 2.4f;
        public const float goryukaDuration = 1.2f;
        public const float goryukaAirDuration = 1.05f;
        public const float goryukaShare = 0.42f;

        public const float dragonDamage = 6f;
        public const float dragonCrushDamage = 9f;
        public const float dragonCooldown = 12f;
        public const float dragonRange = 70f;
        public const float dragonAngle = 20f;
        /// <summary>
        /// At dragonSpeed, dragonRange takes 70 / 55 ≈ 1.27 seconds.
        /// </summary>
        public const float dragonSpeed = 55f;
        public const float dragonHold = 1.1f;
        public const float dragonSize = 3.2f;
        public const float dragonDuration = 0.55f;
        public const float dragonDrainHeal = 0.04f;
        public const float perfectReach = 13f;
        public const float slashOver = 1.5f;

        // the perfect magatama firework
        public const float bigMagatamaDamage = 7.5f;
        public const int bigMagatamaCount = 3;
        public const float bigMagatamaRadius = 9f;
        public const float bigMagatamaCooldown = 6f;
        public const float bigMagatamaDuration = 0.75f;
        public const float bigMagatamaShare = 0.42f;

        public const float flightCooldown = 10f;
        public const float flightTime = 5f;
        public const float flightLaunch = 26f;
        public const float flightLaunchTime = 0.35f;
        /// <summary>
        /// A dash at flightDashSpeed for flightDashTime covers 36 × 0.55 = 19.8 units.
        /// </summary>
        public const float flightDashSpeed = 36f;
        public const float flightDashTime = 0.55f;
        public const float flightSpeedFactor = 2.3f;
        public const float flightClimb = 11f;
        public const float flightPivot = 3.978f;
        public const float rideScale = 0.3f;
        public const float takeoffDamage = 5f;
        public const float takeoffRadius = 9f;

        public const float cutDamage = 28f;
        /// <summary>
        /// cutLength and cutSpeed are both 140, so the length takes exactly one second at that
        /// speed, less than cutDuration's 1.3.
        /// </summary>
        public const float cutLength = 140f;
        public const float cutWidth = 14f;
        public const float cutHeight = 22f;
        public const float cutSlashHeight = 38f;
        public const float cutSlashAhead = 11f;
        public const float cutSpeed = 140f;
        public const float cutCooldown = 14f;
        public const float cutDuration = 1.3f;
        public const float cutShare = 0.6f;
        public const float cutChargeHeight = 34f;
        /// <summary>
        /// cutEruptionSpacing of 14 fits ten times into cutLength of 140.
        /// </summary>
        public const float cutEruptionSpacing = 14f;
        public const float cutEruptionDelay = 0.3f;
        // the sky cut
        public const float skyCutSize = 16f;
        public const float skyCutWidth = 26f;
        public const float skyCutHeight = 10f;
        public const float skyCutAhead = 8f;
        public const float skyCutSpeed = 110f;

        // susanoo slash blades - wielder-local offsets
        public struct SusanooSlash
        {
            /// <summary>
            /// Across perfectSlashes, blow runs from 0 to 3, the same index range as the four-entry
            /// per-swing arrays below. Two entries share blow 0, two share 2 and two share 3.
            /// </summary>
            public int blow;
            public Vector3 centre;
            public Vector3 forward;
            public Vector3 up;
            public float reach;

            /// <summary>
            /// Arguments map to fields in declaration order. Swapping forward and up compiles
            /// without error because both are Vector3.
            /// </summary>
            public SusanooSlash(int blow, Vector3 centre, Vector3 forward, Vector3 up, float reach)
            {
                this.blow = blow;
                this.centre = centre;
                this.forward = forward;
                this.up = up;
                this.reach = reach;
            }
        }

        /// <summary>
        /// In each of the seven entries, forward and up are unit length and perpendicular to within
        /// rounding. For the first entry, the dot product is −0.205 − 0.131 + 0.336 ≈ 0. The
        /// struct's fields are public and mutable, and readonly does not stop element writes, so
        /// any caller can alter these shared entries.
        /// </summary>
        public static readonly SusanooSlash[] perfectSlashes =
        {
            new SusanooSlash(0, new Vector3(0.97f, 3.08f, 0.90f), new Vector3(0.344f, 0.183f, -0.921f), new Vector3(-0.597f, -0.714f, -0.365f), 5.59f),
            new SusanooSlash(0, new Vector3(-1.18f, 3.19f, 1.21f), new Vector3(0.339f, 0.126f, 0.932f), new Vector3(0.093f, -0.991f, 0.100f), 4.77f),
            new SusanooSlash(1, new Vector3(-0.29f, 3.91f, 2.38f), new Vector3(-0.088f, 0.822f, -0.563f), new Vector3(0.993f, 0.114f, 0.011f), 6.22f),
            new SusanooSlash(2, new Vector3(0.66f, 4.49f, 1.00f), new Vector3(-0.005f, -0.469f, -0.883f), new Vector3(-1.000f, -0.008f, 0.010f), 5.20f),
            new SusanooSlash(2, new Vector3(-0.67f, 4.46f, 1.15f), new Vector3(-0.036f, -0.557f, -0.830f), new Vector3(-0.999f, 0.009f, 0.037f), 5.01f),
            new SusanooSlash(3, new Vector3(-0.06f, 3.09f, 2.38f), new Vector3(-0.392f, -0.273f, 0.879f), new Vector3(-0.019f, 0.957f, 0.288f), 6.49f),
            new SusanooSlash(3, new Vector3(-0.54f, 2.78f, -0.25f), new Vector3(-0.926f, 0.090f, -0.367f), new Vector3(0.062f, 0.994f, 0.089f), 5.76f)
        };

        /// <summary>
        /// Each of the wood, arm and perfect damage, duration and hit-share arrays holds four
        /// entries. In every one of them the fourth swing's damage is the largest of its set.
        /// </summary>
        public static readonly float[] woodDamage = { 3.0f, 3.0f, 4.0f, 5.5f };
        public static readonly float[] woodDurations = { 0.62f, 0.7f, 0.6f, 0.95f };
        public static readonly float[] armDamage = { 3.8f, 3.8f, 4.4f, 6.4f };
        public static readonly float[] armDurations = { 0.62f, 0.62f, 0.62f, 0.78f };
        public static readonly float[] armHitShare = { 0.45f, 0.5f, 0.5f, 0.5f };
        public static readonly float[] perfectDamage = { 4.8f, 4.8f, 5.4f, 7.8f };
        public static readonly float[] perfectDurations = { 0.8f, 0.8f, 1.05f, 0.95f };
        public static readonly float[] perfectHitShare = { 0.32f, 0.58f, 0.68f, 0.45f };

        /// <summary>
        /// For each of the four entries, the hit frame and the end frame are both lower than the
        /// clip's frame count. For example, 8 and 20 against 26 for the first.
        /// </summary>
        public static readonly int[] woodClipFrames = { 26, 30, 24, 46 };
        public static readonly int[] woodHitFrames = { 8, 10, 8, 6 };
        public static readonly int[] woodEndFrames = { 20, 28, 12, 10 };

        // the aerial wood seal
        public static readonly float[] woodAirDamage = { 2.6f, 2.6f };
        /// <summary>
        /// The aerial wood arrays hold two entries, not four, so the same index range as the ground
        /// arrays does not apply to them.
        /// </summary>
        public static readonly float[] woodAirDurations = { 0.55f, 0.6f };
        public static readonly int[] woodAirClipFrames = { 20, 24 };

        public const float slashLook = 1.3f;
    }
}
