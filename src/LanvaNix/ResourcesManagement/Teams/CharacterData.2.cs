/*
 * Editor-authored record for one character: identity, team membership, physical data,
 * characteristic values, resource ids used to build and show it, and unlocking settings. Most
 * members pass serialized fields straight through. The derived results are the age computed from a
 * text birth date, whether the head mesh is overridden, whether the character is free, and a short
 * display name built into a StringBuilder the caller supplies.
 */
using System;
using System.Text;
using System.Globalization;
using UnityEngine;
using LanvaNix.Gameplay.Characters.Characteristics;

namespace LanvaNix.ResourcesManagement.Teams
{
    [CreateAssetMenu(fileName ="characterData", menuName = "LanvaNix/Resources/Teams/Character data")]
    public class CharacterData :
        ScriptableObject
    {
        #region Nested types

        /// <summary>
        /// Explicit values are D = 0, A = 1 and G = 10, so the members do not form a contiguous
        /// range.
        /// </summary>
        public enum DefaultPlayerTypes
        {
            D,
            A,
            G = 10
        }

        #endregion

        #region Serialized fields

        [SerializeField]
        [Header("General Data")]
        private int     m_characterId;

        [SerializeField]
        private string  m_firstname;

        [SerializeField]
        private string  m_firstnameInitials;

        [SerializeField]
        private string  m_name;

        [SerializeField]
        private int     m_teamId;

        [SerializeField]
        private int     m_teamTiers;

        [SerializeField]
        private int     m_size;

        /// <summary>
        /// Text date that GetAge reads only in the exact dd/MM/yyyy form, for example 05/11/1998;
        /// any other form makes GetAge return -1.
        /// </summary>
        [SerializeField]
        private string  m_birthDate;

        [SerializeField]
        private int     m_weight;

        [SerializeField]
        private int     m_playerType;

        [SerializeField]
        private bool    m_isRightHanded = true;

        [SerializeField]
        private string  m_nationality;

        [SerializeField]
        private string  m_playerNumber;

        [Header("Characteristics")]
        [SerializeField]
        private CharacterCharacteristicsValues      m_characteristicValues;

        [Header("Resources")]
        [SerializeField]
        private int     m_configId;

        [SerializeField]
        private int     m_headMaterialId;

        /// <summary>
        /// -1 means no override; any value of 0 or more turns OverrideHeadMesh on.
        /// </summary>
        [SerializeField]
        private int     m_overrideHeadMeshId = -1;

        [SerializeField]
        private bool    m_hideHat;

        [SerializeField]
        [Header("UI")]
        private int     m_spriteId;

        [Header("Unlocking")]
        [SerializeField]
        private int     m_unlockPrice                   = -1;

        [SerializeField]
        private bool    m_isVisible                     = true;

        #endregion

        #region Public properties

        public int Size
        {
            get
            {
                return m_size;
            }
        }

        public bool IsRightHanded
        {
            get
            {
                return m_isRightHanded;
            }
        }
     
        /// <summary>
        /// Computes whole years from the birth date to today's local date, or returns -1 when
        /// m_birthDate is null, empty or not in dd/MM/yyyy form.
        /// </summary>
        public int GetAge()
        {
            DateTime today = DateTime.Today;
            DateTime bday;
            // Invariant culture keeps the parse the same whatever the device locale is.
            if(DateTime.TryParseExact(m_birthDate, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out bday))
            {
                int age = today.Year - bday.Year;
                // Subtracts a year when this year's birthday is still ahead. For a birth date of
                // 15/08/2000 and today 10/03/2024, age starts at 24; today minus 24 years is
                // 10/03/2000, which comes before the birthday, so the result is 23.
                if (bday > today.AddYears(-age)) age--;
                return age;
            }

            return -1;
        }

        public int PlayerType
        {
            get
            {
                return m_playerType;
            }
        }
        
        public CharacterCharacteristicsValues CharacteristicValues
        {
            get
            {
                return m_characteristicValues;
            }
        }

        public int UnlockPrice
        {
            get
            {
                return m_unlockPrice;
            }
        }

        public bool IsVisible
        {
            get
            {
                return m_isVisible;
            }
        }

        public int ConfigId
        {
            get
            {
                return m_configId;
            }
        }
        
        public int HeadMaterialId
        {
            get
            {
                return m_headMaterialId;
            }
        }

        public int SpriteId
        {
            get
            {
                return m_spriteId;
            }
        }

        public int CharacterId
        {
            get
            {
                return m_characterId;
            }
        }

        public string Name
        {
            get
            {
                return m_name;
            }
        }

        public int TeamId
        {
            get
            {
                return m_teamId;
            }
        }

        public string Nationality
        {
            get
            {
                return m_nationality;
            }
        }

        public string PlayerNumber
        {
            get
            {
                return m_playerNumber;
            }
        }

        public int Weight
        {
            get
            {
                return m_weight;
            }
        }

        public string Firstname
        {
            get
            {
                return m_firstname;
            }
        }

        public string FirstnameInitials
        {
            get
            {
                return m_firstnameInitials;
            }
        }

        public int TeamTiers
        {
            get
            {
                return m_teamTiers;
            }
        }

        public bool OverrideHeadMesh
        {
            get
            {
                // Derived rather than stored, so it always agrees with OverrideHeadMeshId.
                return m_overrideHeadMeshId > -1;
            }
        }

        public bool HideHat
        {
            get
            {
                return m_hideHat;
            }
        }

        public int OverrideHeadMeshId
        {
            get
            {
                return m_overrideHeadMeshId;
            }
        }

        #endregion

        #region Public methods

        public bool IsFree()
        {
            // The test is strictly below zero, so a price of 0 still counts as not free.
            return this.m_unlockPrice < 0;
        }

        /// <summary>
        /// Clears and reuses the caller's builder, so anything it held before is lost. Initials
        /// "J." and name "Doe" give "J. Doe". A null field appends nothing, so null initials give "
        /// Doe" with a leading space.
        /// </summary>
        public string GetShortFullName(StringBuilder stringBuilder)
        {
            stringBuilder.Length = 0;
            stringBuilder.Append(m_firstnameInitials).Append(' ').Append(m_name);

            return stringBuilder.ToString();
        }
        
        #endregion
    }
}
