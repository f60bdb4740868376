/*
 * Asset mapping nationality id strings to flag sprites, queried by CharacterDataPart when a card
 * is filled.
 */
using System;
using UnityEngine;

namespace LanvaNix.UI.Common.CharacterDataUI
{
    [CreateAssetMenu(fileName = "nationalityFlagsContainer", menuName = "LanvaNix/UI/Common/Character Data UI/Nationality Flags Container")]
    public class NationalityFlagsContainer : ScriptableObject
    {
        #region inner types

        [Serializable]
        public class NationalityInfo
        {
            [SerializeField] private string m_nationalityId;

            [SerializeField] private Sprite m_nationalitySprite;

            public string NationalityId
            {
                get { return m_nationalityId; }
            }

            public Sprite NationalitySprite
            {
                get { return m_nationalitySprite; }
            }
        }

        #endregion

        #region serialized fields

        [SerializeField] private NationalityInfo[] m_nationalitiesInfo;

        #endregion

        #region methods

        /// <summary>
        /// Scans from the last entry, so with duplicate ids the last one wins; an unknown id
        /// returns null, which leaves the flag image without a sprite.
        /// </summary>
        public Sprite GetNationalitySprite(string nationalityId)
        {
            for (int i = m_nationalitiesInfo.Length - 1; i > -1; i--)
            {
                if (m_nationalitiesInfo[i].NationalityId == nationalityId)
                {
                    return m_nationalitiesInfo[i].NationalitySprite;
                }
            }

            return null;
        }

        #endregion
    }
}
