/*
 * Holds a character's characteristic values plus two parallel sets of eleven float modifiers. The
 * personal set is written by the stamina computer, and the team set is built from game mode, team
 * and difficulty settings. Every getter passes its characteristic's personal and team modifier to
 * that characteristic's value, which turns them into a base value, a success coefficient or a
 * modified value; some getters then feed that result into the characteristic's own type to get a
 * context multiplier. Init must run first: it wires up the runtime data that the stamina
 * properties read and write, computes the first personal modifiers and swaps in the runtime
 * characteristic values.
 */
using UnityEngine;
using LanvaNix.Gameplay.Characters.Characteristics;

namespace LanvaNix.Gameplay.Characters
{
    public class CharacterCharacteristicsManager : MonoBehaviour
    {
        /// <summary>
        /// Init replaces this serialized reference with the values held in the parent character's
        /// runtime data.
        /// </summary>
        [SerializeField]
        [Header("Characteristics")]
        private CharacterCharacteristicsValues m_characteristicsValues;


        /// <summary>
        /// Personal modifiers, one per characteristic. The stamina computer sets or shifts them all
        /// together through SetModifierForAllCharacteristics and AddModifierForAllCharacteristics.
        /// </summary>
        [System.NonSerialized]
        private float m_faceOffModifier;
        [System.NonSerialized]
        private float m_shootPowerModifier;
        [System.NonSerialized]
        private float m_shootAccuracyModifier;
        [System.NonSerialized]
        private float m_passingModifier;
        [System.NonSerialized]
        private float m_interceptionModifier;
        [System.NonSerialized]
        private float m_chargeModifier;
        [System.NonSerialized]
        private float m_chargeResistanceModifier;
        [System.NonSerialized]
        private float m_movingModifier;
        [System.NonSerialized]
        private float m_goalReflexesModifier;
        [System.NonSerialized]
        private float m_goalBallControlModifier;
        [System.NonSerialized]
        private float m_goalGrabbingModifier;


        /// <summary>
        /// Team modifiers, rebuilt by AddModifiers from settings arrays and kept apart from the
        /// personal set that the stamina methods write.
        /// </summary>
        [System.NonSerialized]
        private float m_teamFaceOffModifier;
        [System.NonSerialized]
        private float m_teamShootPowerModifier;
        [System.NonSerialized]
        private float m_teamShootAccuracyModifier;
        [System.NonSerialized]
        private float m_teamPassingModifier;
        [System.NonSerialized]
        private float m_teamInterceptionModifier;
        [System.NonSerialized]
        private float m_teamChargeModifier;
        [System.NonSerialized]
        private float m_teamChargeResistanceModifier;
        [System.NonSerialized]
        private float m_teamMovingModifier;
        [System.NonSerialized]
        private float m_teamGoalReflexesModifier;
        [System.NonSerialized]
        private float m_teamGoalBallControlModifier;
        [System.NonSerialized]
        private float m_teamGoalGrabbingModifier;

        [System.NonSerialized]
        private ICharacterStaminaComputer m_staminaComputer;
        [System.NonSerialized]
        private Character m_parentCharacter;

        [System.NonSerialized]
        private DatabaseManagement.CharacterRuntimeData m_characterRuntimeData;

        public CharacterCharacteristicsManager()
        {
        }


        public void Init(Character parentCharacter, ICharacterStaminaComputer staminaComputer)
        {
            m_staminaComputer = staminaComputer;
            m_parentCharacter = parentCharacter;
            // Runtime data is assigned before RefreshStamina because the stamina computer reads
            // CurrentStamina through this object's properties, which go through
            // m_characterRuntimeData.
            m_characterRuntimeData = m_parentCharacter.CharacterRuntimeData;
            RefreshStamina();
            // The values come from the runtime character data and are initialised here, before any
            // getter can read them.
            m_characteristicsValues = parentCharacter.CharacterRuntimeData.CharacterData.CharacteristicValues;
            m_characteristicsValues.Init();
        }

        public void RefreshStamina()
        {
            m_staminaComputer.RefreshCharacteristicsModifiers(this);
        }

        public void OnCharged(float chargeTime, float maxChargeTime)
        {
            // Hands off to the computer, which updates stamina and then shifts the personal
            // modifiers by the resulting change.
            m_staminaComputer.OnCharged(this, chargeTime, maxChargeTime);
        }

        /// <summary>
        /// Overwrites every personal modifier with one value, discarding any earlier additions.
        /// </summary>
        public void SetModifierForAllCharacteristics(float modifier)
        {
            m_faceOffModifier = modifier;
            m_shootPowerModifier = modifier;
            m_shootAccuracyModifier = modifier;
            m_passingModifier = modifier;
            m_interceptionModifier = modifier;
            m_chargeModifier = modifier;
            m_chargeResistanceModifier = modifier;
            m_movingModifier = modifier;
            m_goalReflexesModifier = modifier;
            m_goalBallControlModifier = modifier;
            m_goalGrabbingModifier = modifier;
        }

        public void AddModifierForAllCharacteristics(float modifier)
        {
            m_faceOffModifier += modifier;
            m_shootPowerModifier += modifier;
            m_shootAccuracyModifier += modifier;
            m_passingModifier += modifier;
            m_interceptionModifier += modifier;
            m_chargeModifier += modifier;
            m_chargeResistanceModifier += modifier;
            m_movingModifier += modifier;
            m_goalReflexesModifier += modifier;
            m_goalBallControlModifier += modifier;
            m_goalGrabbingModifier += modifier;

        }

        /// <summary>
        /// Rebuilds the team set. Game mode modifiers replace whatever was there, or zero is used
        /// when no game mode asset is given, and then team and difficulty modifiers are added on
        /// top. Example for shoot power with no game mode asset, team 0.1 and difficulty -0.05: 0 +
        /// 0.1 − 0.05 = 0.05.
        /// </summary>
        public void AddModifiers(CharacterCharacteristicsModifiersSettings aiCharacteristicsGameModeModifier, CharacterCharacteristicsModifiersSettings aiCharacteristicsTeamModifier, CharacterCharacteristicsModifiersSettings difficultyModifiers)
        {
            if (aiCharacteristicsGameModeModifier == null)
                SetTeamModifiers(0f);
            else
                SetTeamModifiers(aiCharacteristicsGameModeModifier.Modifiers);
            if (aiCharacteristicsTeamModifier != null)
                AddTeamModifiers(aiCharacteristicsTeamModifier.Modifiers);
            if (difficultyModifiers != null)
                AddTeamModifiers(difficultyModifiers.Modifiers);
        }

        public void SetTeamModifiers(float commonModifier)
        {
            m_teamFaceOffModifier = commonModifier;
            m_teamShootPowerModifier = commonModifier;
            m_teamShootAccuracyModifier = commonModifier;
            m_teamPassingModifier = commonModifier;
            m_teamInterceptionModifier = commonModifier;
            m_teamChargeModifier = commonModifier;
            m_teamChargeResistanceModifier = commonModifier;
            m_teamMovingModifier = commonModifier;
            m_teamGoalReflexesModifier = commonModifier;
            m_teamGoalBallControlModifier = commonModifier;
            m_teamGoalGrabbingModifier = commonModifier;
        }

        /// <summary>
        /// The array order is fixed: 0 faceoff, 1 shoot power, 2 shoot accuracy, 3 passing, 4
        /// interception, 5 charge, 6 charge resistance, 7 moving, 8 goal reflexes, 9 goal ball
        /// control, 10 goal grabbing. Arrays with fewer than eleven entries throw an index
        /// exception here.
        /// </summary>
        public void SetTeamModifiers(float[] modifiers)
        {
            m_teamFaceOffModifier = modifiers[0];
            m_teamShootPowerModifier = modifiers[1];
            m_teamShootAccuracyModifier = modifiers[2];
            m_teamPassingModifier = modifiers[3];
            m_teamInterceptionModifier = modifiers[4];
            m_teamChargeModifier = modifiers[5];
            m_teamChargeResistanceModifier = modifiers[6];
            m_teamMovingModifier = modifiers[7];
            m_teamGoalReflexesModifier = modifiers[8];
            m_teamGoalBallControlModifier = modifiers[9];
            m_teamGoalGrabbingModifier = modifiers[10];
        }

        /// <summary>
        /// Uses the same index order as SetTeamModifiers(float[]), but adds each value instead of
        /// replacing it.
        /// </summary>
        public void AddTeamModifiers(float[] modifiers)
        {
            m_teamFaceOffModifier += modifiers[0];
            m_teamShootPowerModifier += modifiers[1];
            m_teamShootAccuracyModifier += modifiers[2];
            m_teamPassingModifier += modifiers[3];
            m_teamInterceptionModifier += modifiers[4];
            m_teamChargeModifier += modifiers[5];
            m_teamChargeResistanceModifier += modifiers[6];
            m_teamMovingModifier += modifiers[7];
            m_teamGoalReflexesModifier += modifiers[8];
            m_teamGoalBallControlModifier += modifiers[9];
            m_teamGoalGrabbingModifier += modifiers[10];
        }


        public float GetMovingValue()
        {
            return m_characteristicsValues.Moving.GetLinearBaseValue(m_movingModifier, m_teamMovingModifier);
        }

        /// <summary>
        /// Scales the linear interception coefficient by a multiplier that the
        /// InterceptionCharacteristic derives from the speed difference; the overload without
        /// deltaSpeed returns the unscaled coefficient. The characteristic asset must be an
        /// InterceptionCharacteristic for the as-cast to give an object.
        /// </summary>
        public float GetInterceptionSuccessCoef(float deltaSpeed)
        {
            float interceptionSpeedMultiplier = (m_characteristicsValues.Interception.Characteristic as InterceptionCharacteristic).GetSuccessMultiplier(deltaSpeed);
            return m_characteristicsValues.Interception.GetLinearSuccessCoef(m_interceptionModifier, m_teamInterceptionModifier) * interceptionSpeedMultiplier;
        }

        public float GetInterceptionSuccessCoef()
        {
            return m_characteristicsValues.Interception.GetLinearSuccessCoef(m_interceptionModifier, m_teamInterceptionModifier);
        }

        public float GetPassingSuccessCoef()
        {
            return m_characteristicsValues.Passing.GetLinearSuccessCoef(m_passingModifier, m_teamPassingModifier);
        }

        public float GetShootPowerBaseValue()
        {
            return m_characteristicsValues.ShootPower.GetLinearBaseValue(m_shootPowerModifier, m_teamShootPowerModifier);         
        }

        /// <summary>
        /// Feeds the modified shoot power value, not the linear base value, into the
        /// ShootPowerCharacteristic to get the charge speed modifier.
        /// </summary>
        public float GetShootChargeSpeedModifier()
        {
            ShootPowerCharacteristic shootPowerChar = m_characteristicsValues.ShootPower.Characteristic as ShootPowerCharacteristic;
            return shootPowerChar.GetShootChargeSpeedModifier(m_characteristicsValues.ShootPower.GetModifiedValue(m_shootPowerModifier, m_teamShootPowerModifier));
        }

        public float GetGoalGrabbingSuccessCoef()
        {
            return m_characteristicsValues.GoalGrabbing.GetLinearSuccessCoef(m_goalGrabbingModifier, m_teamGoalGrabbingModifier);
        }

        public float GetChargeResistanceSuccessCoef()
        {
            return m_characteristicsValues.ChargeResistance.GetLinearSuccessCoef(m_chargeResistanceModifier, m_teamChargeResistanceModifier);
        }

        public float GetChargeSuccessCoef(float chargeTime, float chargeDistance, float chargedVelocity)
        {
            // Charge time is first turned into a fraction of the maximum through the parent
            // character's interaction settings. The ChargeCharacteristic then combines it with
            // distance and velocity, and that result multiplies the linear success coefficient.
            float maxChargeTimePercent = m_parentCharacter.InteractionSettings.GetMaxChargeTimePercent(chargeTime);
            ChargeCharacteristic chargeChar = m_characteristicsValues.Charge.Characteristic as ChargeCharacteristic;
            return m_characteristicsValues.Charge.GetLinearSuccessCoef(m_chargeModifier, m_teamChargeModifier) * chargeChar.GetChargeSuccessCoef(maxChargeTimePercent, chargeDistance, chargedVelocity);
        }

        public float GetGoalBallControlSuccessCoef(float ballSpeed)
        {
            GoalControlCharacteristic goalBallChar = m_characteristicsValues.GoalBallControl.Characteristic as GoalControlCharacteristic;
            // Ball speed scales the linear control coefficient through a multiplier taken from the
            // GoalControlCharacteristic.
            float speedMultiplier = goalBallChar.GetSuccessModifier(ballSpeed);
            return (m_characteristicsValues.GoalBallControl.GetLinearSuccessCoef(m_goalBallControlModifier, m_teamGoalBallControlModifier) * speedMultiplier);
        }

        public float GetShootAccuracySuccessCoef()
        {
            return m_characteristicsValues.ShootAccuracy.GetLinearSuccessCoef(m_shootAccuracyModifier, m_teamShootAccuracyModifier);
        }

        /// <summary>
        /// Both AI accuracy values come from the modified shoot accuracy value passed to the
        /// ShootAccuracyCharacteristic: this one as a coefficient and the next method as an offset.
        /// </summary>
        public float GetAIShootAccuracyCoef()
        {
            ShootAccuracyCharacteristic shootAccuracyChar = (m_characteristicsValues.ShootAccuracy.Characteristic as ShootAccuracyCharacteristic);
            return shootAccuracyChar.GetAiPrecisionCoef(m_characteristicsValues.ShootAccuracy.GetModifiedValue(m_shootAccuracyModifier, m_teamShootAccuracyModifier));
        }

        public float GetAIShootAccuracyCoefOffset()
        {
            ShootAccuracyCharacteristic shootAccuracyChar = (m_characteristicsValues.ShootAccuracy.Characteristic as ShootAccuracyCharacteristic);
            return shootAccuracyChar.GetAiPrecisionCoefOffset(m_characteristicsValues.ShootAccuracy.GetModifiedValue(m_shootAccuracyModifier, m_teamShootAccuracyModifier));
        }

        public float GetGoalReflexesSuccessCoef(float ballDistance, float ballSpeed)
        {
            // A ball that is not moving gets float.MaxValue as its time to goal instead of a
            // division by zero; otherwise a ball 20 away at speed 10 gives 2.
            float ballTimeToGoal = float.MaxValue;
            if (ballSpeed != 0)
                ballTimeToGoal = ballDistance / ballSpeed;
            
            float goalReflxesTimeToGoalMultiplier = (m_characteristicsValues.GoalReflexes.Characteristic as GoalReflexesCharacteristic).GetTimeToGoalSuccessMultiplier(ballTimeToGoal);
            // Goal reflexes use the curve-based success coefficient, while every other getter here
            // uses the linear one.
            float goalReflexesSuccessCoef = m_characteristicsValues.GoalReflexes.GetCurveSuccessCoef(m_goalReflexesModifier, m_teamGoalReflexesModifier) * goalReflxesTimeToGoalMultiplier;
            return goalReflexesSuccessCoef;
        }

        public float GetGoalDivingDistanceModifier()
        {
            // Dive distance comes from the modified reflexes value rather than from a success
            // coefficient.
            return (m_characteristicsValues.GoalReflexes.Characteristic as GoalReflexesCharacteristic).GetDivingDistanceModifier(m_characteristicsValues.GoalReflexes.GetModifiedValue(m_goalReflexesModifier, m_teamGoalReflexesModifier));
        }

        public float GetFaceoffBaseValue()
        {
            return m_characteristicsValues.FaceOff.GetLinearBaseValue(m_faceOffModifier, m_teamFaceOffModifier);
        }

        public float GetFaceoffSpeedModifier()
        {
            // The speed modifier reads the modified faceoff value, while GetFaceoffBaseValue
            // returns the linear base value.
            return (m_characteristicsValues.FaceOff.Characteristic as FaceoffCharacteristic).GetFaceoffMaxSpeedModifier(m_characteristicsValues.FaceOff.GetModifiedValue(m_faceOffModifier, m_teamFaceOffModifier));
        }


        /// <summary>
        /// Stamina at match start, read from the runtime data; BaseCharacterStaminaComputer
        /// measures the stamina lost against it.
        /// </summary>
        public float StartingStamina
        {
            get { return m_characterRuntimeData.MatchStartStamina; }
        }

        public float CurrentStamina
        {
            get { return m_characterRuntimeData.CurrentStamina; }
            // Writes go through UpdateStamina on the runtime data rather than setting a field
            // directly.
            set { m_characterRuntimeData.UpdateStamina(value); }
        }


        public CharacterCharacteristicsValues CharacteristicsValues
        {
            get { return m_characteristicsValues; }
        }
    }
}
