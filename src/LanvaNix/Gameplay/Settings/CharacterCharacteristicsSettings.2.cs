/*
 * Configures the characteristics asset. It holds an ordered list of characteristics, each with the
 * player types it is displayed for and the player types whose average it feeds. It also holds
 * inspector-set indices that give gameplay meaning to slots of the characteristic values arrays. A
 * list entry's position is its slot in those arrays. Init builds a non-serialized map from
 * characteristic id to that position, and GetCharacteristicValue and CharacIdxById depend on it.
 * The per-id display and average checks scan the list directly and work without Init.
 */
using UnityEngine;
using System.Collections.Generic;
using LanvaNix.Growth;
using UnityCustom.Localization;
using LanvaNix.Gameplay.Characters;
using LanvaNix.DatabaseManagement.Connexions;

using DBConnexion = LanvaNix.Database.DatabaseManager;
using LanvaNix.Gameplay.Characters.Characteristics;

namespace LanvaNix.Gameplay.Settings
{
    [CreateAssetMenu(fileName = "characteristicsSettings", menuName = "LanvaNix/Gameplay/Settings/Characteristics settings")]
    public class CharacterCharacteristicsSettings : ScriptableObject
    {

#region characteristicGameplayMeaning

        // Player
        public delegate CharacterCharacteristicsValues.CharacteristicValue GetCharacteristicValueDelegate(CharacterCharacteristicsValues characteristicsValues);

        /// <summary>
        /// Slot indices into a character's characteristic values, set in the inspector. The
        /// initializers are only the starting values of a newly created asset.
        /// </summary>
        [SerializeField]
        private int m_shootPowerIdx = 1;
        [SerializeField]
        private int m_shootAccuracyIdx = 2;
        [SerializeField]
        private int m_passingIdx = 3;

        [SerializeField]
        private int m_interceptionIdx = 4;
        [SerializeField]
        private int m_chargeIdx = 5;
        [SerializeField]
        private int m_chargeResistanceIdx = 6;

        [SerializeField]
        private int m_movingIdx = 7;

        /// <summary>
        /// The face-off index has no initializer, so it starts at 0. The two Header attributes,
        /// ordered 0 and 1, place it under both section titles in the inspector.
        /// </summary>
        [SerializeField]
        [Header("Characteristics meaning", order = 0)]
        [Header("Field Player", order = 1)]
        private int m_faceOffIdx;

        // GoalKeeper
        [SerializeField]
        [Header("Goal Keeper")]
        private int m_goalReflexesIdx = 8;
        [SerializeField]
        private int m_goalBallControlIdx = 9;
        [SerializeField]
        private int m_goalGrabbingIdx = 10;

#endregion


#region characteristicSettings

        /// <summary>
        /// The order of this list is significant. Each entry's position is its index in the values
        /// arrays read by GetAverageForType and GetCharacteristicValue.
        /// </summary>
        [SerializeField]
        [Header("Characteristics settings")]
        private CharacteristicSettings[] m_characteristicsSettings;
        [SerializeField]
        private CharacterCharacteristicsValues m_defaultValues;

        /// <summary>
        /// Not saved with the asset. It stays null until Init builds it.
        /// </summary>
        [System.NonSerialized]
        private Dictionary<int, int> m_characIdxById;
        public Dictionary<int, int> CharacIdxById
        {
            get
            {
                return m_characIdxById;
            }
        }


        /// <summary>
        /// One list entry: the characteristic itself, its position in the list, and the player
        /// types it is displayed for and averaged for.
        /// </summary>
        [Serializable]
        public class CharacteristicSettings
        {
            [SerializeField]
            private BaseCharacterCharacteristic m_characteristic;
            public BaseCharacterCharacteristic Characteristic
            {
                get
                {
                    return m_characteristic;
                }
            }
            /// <summary>
            /// Written by CreateCharacteristicIdxDictionnary. It is 0 until Init has run.
            /// </summary>
            [System.NonSerialized]
            private int m_characteristicIdx;
            public int CharacteristicIdx
            {
                get
                {
                    return m_characteristicIdx;
                }
                set
                {
                    m_characteristicIdx = value;
                }
            }

            /// <summary>
            /// Data serialized under the name m_playerTypes is loaded into this field.
            /// </summary>
            [SerializeField]
            [UnityEngine.Serialization.FormerlySerializedAs("m_playerTypes")]
            private int[] m_displayedForTypes;

            /// <summary>
            /// Scans from the end and returns true on the first match. It returns false when the
            /// array is empty or the type is absent.
            /// </summary>
            public bool IsCharacteristicDisplayed(int playerType)
            {
                for (int i = m_displayedForTypes.Length - 1; i >- 1; i--)
                {
                    if (m_displayedForTypes[i] == playerType)
                    {
                        return true;
                    }
                }
                return false;
            }

            [SerializeField]
            private int[] m_usedToComputeAverageForTypes;

            /// <summary>
            /// Same scan as IsCharacteristicDisplayed, over the types that take part in the
            /// average.
            /// </summary>
            public bool IsCharacteristicUsedForAverage(int playerType)
            {
                for (int i = m_usedToComputeAverageForTypes.Length - 1; i > -1; i--)
                {
                    if (m_usedToComputeAverageForTypes[i] == playerType)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Builds the map only when it is still null. Later calls do nothing, so changes to the
        /// list after the first call are not reflected.
        /// </summary>
        public void Init()
        {
            if(m_characIdxById == null)
            {
                CreateCharacteristicIdxDictionnary();
            }
        }

        /// <summary>
        /// Stores each entry's list position on the entry and maps its characteristic id to that
        /// position. For example, ids 12, 7 and 30 give {12→0, 7→1, 30→2}. Dictionary.Add throws
        /// ArgumentException if two entries share an id.
        /// </summary>
        private void CreateCharacteristicIdxDictionnary()
        {
            int length = m_characteristicsSettings.Length;
            m_characIdxById = new Dictionary<int, int>(length);

            for (int i = 0; i < length; i++)
            {
                CharacteristicSettings charSettings = m_characteristicsSettings[i];
                charSettings.CharacteristicIdx = i;
                m_characIdxById.Add(charSettings.Characteristic.CharacteristicId, i);
            }
        }


        /// <summary>
        /// Scans from the end, so when an id appears twice the later entry decides. An unknown id
        /// returns false.
        /// </summary>
        public bool DisplayCharacteristic(int characteristicId, int playerType)
        {
            for (int i = m_characteristicsSettings.Length - 1; i > -1; i--)
            {
                if(m_characteristicsSettings[i].Characteristic.CharacteristicId == characteristicId)
                {
                    return m_characteristicsSettings[i].IsCharacteristicDisplayed(playerType);
                }
            }
            return false;
        }

        /// <summary>
        /// Same lookup as DisplayCharacteristic, but it answers the average flag. An unknown id
        /// returns false.
        /// </summary>
        public bool IsUsedToComputeAverage(int characteristicId, int playerType)
        {
            for (int i = m_characteristicsSettings.Length - 1; i > -1; i--)
            {
                if (m_characteristicsSettings[i].Characteristic.CharacteristicId == characteristicId)
                {
                    return m_characteristicsSettings[i].IsCharacteristicUsedForAverage(playerType);
                }
            }
            return false;
        }



        /// <summary>
        /// Averages only the values at positions flagged for this player type. For example, values
        /// {60, 80, 40} with positions 0 and 2 flagged give (60 + 40) / 2 = 50. It returns 0 when
        /// the array length differs from the list length or when no position is flagged.
        /// </summary>
        public float GetAverageForType(float[] characteristicsValues, int playerType)
        {
            int cnt = m_characteristicsSettings.Length;
            if(characteristicsValues.Length != cnt)
            {
                return 0f;
            }

            float average = 0f;
            int cnt2 = 0;

            for(int i=0; i< cnt; i++)
            {
                if (m_characteristicsSettings[i].IsCharacteristicUsedForAverage(playerType) == false)
                {
                    continue;
                }
                average += characteristicsValues[i];
                cnt2++;
            }

            return cnt2 > 0 ? average / cnt2 : 0f;
        }



        /// <summary>
        /// Read-only access to the slot indices configured above.
        /// </summary>
        public int FaceOffIdx
        {
            get
            {
                return m_faceOffIdx;
            }
        }
        public int ShootPowerIdx
        {
            get
            {
                return m_shootPowerIdx;
            }
        }
        public int ShootAccuracyIdx
        {
            get
            {
                return m_shootAccuracyIdx;
            }
        }
        public int PassingIdx
        {
            get
            {
                return m_passingIdx;
            }
        }
        public int InterceptionIdx
        {
            get
            {
                return m_interceptionIdx;
            }
        }
        public int ChargeIdx
        {
            get
            {
                return m_chargeIdx;
            }
        }

        public int ChargeResistanceIdx
        {
            get
            {
                return m_chargeResistanceIdx;
            }
        }

        public int MovingIdx
        {
            get { return m_movingIdx; }
        }

        public int GoalReflexesIdx
        {
            get
            {
                return m_goalReflexesIdx;
            }
        }

        public int GoalBallControlIdx
        {
            get
            {
                return m_goalBallControlIdx;
            }
        }

        public int GoalGrabbingIdx
        {
            get
            {
                return m_goalGrabbingIdx;
            }
        }


        /// <summary>
        /// Goes through the id map, so Init must have run first. An id missing from the map throws
        /// KeyNotFoundException.
        /// </summary>
        public CharacterCharacteristicsValues.CharacteristicValue GetCharacteristicValue(int characteristicId, CharacterCharacteristicsValues characteristicsValues)
        {
            return characteristicsValues.CharacteristicValues[m_characIdxById[characteristicId]];
        }

#endregion

    }
}
