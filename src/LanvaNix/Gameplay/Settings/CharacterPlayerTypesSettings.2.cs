/*
 * Describes the player types, each with its id, a goal keeper flag and UI ids for a short name and
 * an icon, plus the order in which types are displayed. Lookups by type id scan the list. The main
 * offensive and main defensive types are stored as positions in the list, and their getters return
 * the PlayerTypeId of the entry at that position.
 */
using UnityEngine;
using UnityCustom.Localization;

namespace LanvaNix.Gameplay.Settings
{
    [CreateAssetMenu(fileName = "playerTypesSettings", menuName = "LanvaNix/Gameplay/Settings/Player types Settings")]
    public class CharacterPlayerTypesSettings : UnityEngine.ScriptableObject
    {
        [SerializeField][Header("Player types Settings")]
        private PlayerTypeSettings[] m_typesSettings;
        /// <summary>
        /// These are positions in m_typesSettings, not type ids. The main defensive position
        /// defaults to 0, the first entry.
        /// </summary>
        [SerializeField]
        private int m_goalKeeperTypeIdx = 2;
        [SerializeField]
        private int m_mainOffensiveTypeIdx = 1;
        [SerializeField]
        private int m_mainDefensiveTypeIdx;


        [SerializeField][Header("Player display order")]
        private int[] m_typesDisplayOrder;
        public int[] TypesDisplayOrder
        {
            get
            {
                return m_typesDisplayOrder;
            }
        }


        [System.Serializable]
        public class PlayerTypeSettings
        {

            [SerializeField][Header("General")]
            private int m_playerTypeId;
            public int PlayerTypeId
            {
                get
                {
                    return m_playerTypeId;
                }
            }

            [SerializeField]
            private bool m_isGoalKeeper;
            public bool IsGoalKeeper
            {
                get
                {
                    return m_isGoalKeeper;
                }
            }


            [SerializeField][Header("UI")][StringID]
            private int m_shortNameId;
            public int ShortNameId
            {
                get
                {
                    return m_shortNameId;
                }
            }

            [SerializeField]
            private int m_iconId;
            public int IconId
            {
                get
                {
                    return m_iconId;
                }
            }

        }



        /// <summary>
        /// Scans from the end, so the last entry with a repeated id wins. It returns null when no
        /// entry has the id.
        /// </summary>
        public PlayerTypeSettings GetPlayerTypeSettings(int typeId)
        {
            for (int i=m_typesSettings.Length - 1; i >-1; i--)
            {
                if (m_typesSettings[i].PlayerTypeId == typeId)
                {
                    return m_typesSettings[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the lookup result without a null check, so an unknown type id throws
        /// NullReferenceException.
        /// </summary>
        public bool IsGoalKeeper(int playerType)
        {
            return GetPlayerTypeSettings(playerType).IsGoalKeeper;
        }

        /// <summary>
        /// Reads by list position. With the default of 1, it returns the second entry's type id. A
        /// position outside the list throws IndexOutOfRangeException.
        /// </summary>
        public int GetMainOffensiveType()
        {
            return m_typesSettings[m_mainOffensiveTypeIdx].PlayerTypeId;
        }

        public int GetMainDefensiveType()
        {
            return m_typesSettings[m_mainDefensiveTypeIdx].PlayerTypeId;
        }
        


    }
}
