/*
 * Holds one player's editable data as a ScriptableObject: identity, team, body figures,
 * characteristics, resource ids for the model and head, a UI sprite id and unlock settings. Almost
 * every member is a read-only property. A few values are derived: age from a birth date string,
 * free status from a negative price, head-mesh override from an id above -1, and a short display
 * name.
 */
using System;

using UnityEngine;

using UnityCustom.Extensions;

using LanvaNix.Gameplay.Characters.Characteristics;

using System.Globalization;
using System.Text;

namespace LanvaNix.ResourcesManagement.Teams
{
    [CreateAssetMenu(fileName = "characterData", menuName = "LanvaNix/Resources/Teams/Character data")]
    public class CharacterData : ScriptableObject
    {
        /// <summary>
        /// D and A take the values 0 and 1, and G is set to 10. m_playerType is a plain int and is
        /// not tied to this enum in this code.
        /// </summary>
        public enum DefaultPlayerTypes { D, A, G = 10 }

        [SerializeField]
        [Header("General Data")]
        private int m_characterId;
        [SerializeField]
        private string m_firstname;
        [SerializeField]
        private string m_firstnameInitials;
        [SerializeField]
        private string m_name;
        [SerializeField]
        private int m_teamId;
        [SerializeField]
        private int m_teamTiers;
        [SerializeField]
        private int m_size;
        /// <summary>
        /// Must be written as dd/MM/yyyy for GetAge to parse it.
        /// </summary>
        [SerializeField]
        private string m_birthDate;
        [SerializeField]
        private int m_weight;
        [SerializeField]
        private int m_playerType;
        [SerializeField]
        private string m_nationality;
        [SerializeField]
        private string m_playerNumber;

        [SerializeField]
        [Header("Characteristics")]
        private CharacterCharacteristicsValues m_characteristicValues;

        [Header("Resources")]
        [SerializeField]
        private int m_configId;
        [SerializeField]
        private int m_headMaterialId;
        [SerializeField]
        private bool m_hideHat;

        [Header("UI")]
        [SerializeField]
        private int m_spriteId;
        [SerializeField]
        private bool m_isRightHanded = true;

        [Header("Unlocking")]
        [SerializeField]
        private int m_unlockPrice = -1;
        [SerializeField]
        private bool m_isVisible = true;
        /// <summary>
        /// The default of -1 means no override; see OverrideHeadMesh.
        /// </summary>
        [SerializeField]
        private int m_overrideHeadMeshId = -1;

        public int Size
        {
            get { return m_size; }
        }

        public bool IsRightHanded
        {
            get { return m_isRightHanded; }
        }

        /// <summary>
        /// Returns whole years completed, or -1 when the birth date cannot be parsed. Example: born
        /// in June, and today is March thirty years later. The year difference gives 30, but the
        /// birthday has not come yet, so the result is 29.
        /// </summary>
        public int GetAge()
        {
            DateTime today = DateTime.Today;
            DateTime birthdate;
            // Exact format and invariant culture, so another layout, an empty string or a null
            // string fails to parse and the method returns -1.
            if (DateTime.TryParseExact(m_birthDate, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out birthdate))
            {
                int age = today.Year - birthdate.Year;
                // Moves today back by age years. If the birth date is still later than that, this
                // year's birthday has not been reached. A 29 February birthday therefore counts as
                // reached only on 1 March in non-leap years.
                if (birthdate > today.AddYears(-age))
                {
                    --age;
                }
                return age;
            }
            return -1;
        }

        public int PlayerType
        {
            get { return m_playerType; }
        }

        public CharacterCharacteristicsValues CharacteristicValues
        {
            get { return m_characteristicValues; }
        }

        public int UnlockPrice
        {
            get { return m_unlockPrice; }
        }

        public bool IsVisible
        {
            get { return m_isVisible; }
        }

        public int ConfigId
        {
            get { return m_configId; }
        }

        public int HeadMaterialId
        {
            get { return m_headMaterialId; }
        }

        public int SpriteId
        {
            get { return m_spriteId; }
        }

        public int CharacterId
        {
            get { return m_characterId; }
        }

        public string Name
        {
            get { return m_name; }
        }

        public int TeamId
        {
            get { return m_teamId; }
        }

        public string Nationality
        {
            get { return m_nationality; }
        }

        public string PlayerNumber
        {
            get { return m_playerNumber; }
        }

        public int Weight
        {
            get { return m_weight; }
        }

        public string Firstname
        {
            get { return m_firstname; }
        }

        public string FirstnameInitials
        {
            get { return m_firstnameInitials; }
        }

        public int TeamTiers
        {
            get { return m_teamTiers; }
        }

        /// <summary>
        /// True for any id of 0 or more.
        /// </summary>
        public bool OverrideHeadMesh
        {
            get { return m_overrideHeadMeshId > -1; }
        }

        public bool HideHat
        {
            get { return m_hideHat; }
        }

        public int OverrideHeadMeshId
        {
            get { return m_overrideHeadMeshId; }
        }

        /// <summary>
        /// Any negative price means free. A price of 0 does not count as free.
        /// </summary>
        public bool IsFree()
        {
            return m_unlockPrice < 0;
        }

        /// <summary>
        /// Clears the caller's builder first so it can be reused, then writes initials, a space and
        /// the name. For example, "X." and "Name" give "X. Name".
        /// </summary>
        public string GetShortFullName(StringBuilder stringBuilder)
        {
            stringBuilder.Length = 0;
            stringBuilder.Append(m_firstnameInitials).Append(' ').Append(m_name);
            return stringBuilder.ToString();
        }
    }
}
