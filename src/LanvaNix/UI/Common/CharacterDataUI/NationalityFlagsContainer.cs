/*
 * Maps nationality id strings to flag sprites set up in an asset. The lookup searches the array
 * from the end with exact, case-sensitive string equality. When ids are duplicated, the last
 * matching entry wins, and an unmatched id returns null.
 */
using System;
using UnityEngine;

namespace LanvaNix.UI.Common.CharacterDataUI {
    [CreateAssetMenu(fileName = "nationalityFlagsContainer", menuName = "LanvaNix/UI/Common/Character Data UI/Nationality Flags Container")]
    public class NationalityFlagsContainer : ScriptableObject {
        [Serializable]
        public class NationalityInfo {
            [SerializeField]
            private string m_nationalityId;
            [SerializeField]
            private Sprite m_nationalitySprite;

            public string NationalityId { get { return m_nationalityId; } }
            public Sprite NationalitySprite { get { return m_nationalitySprite; } }
        }

        [SerializeField]
        private NationalityInfo[] m_nationalitiesInfo;

        public Sprite GetNationalitySprite(string nationalityId) {
            for (int i = m_nationalitiesInfo.Length - 1; i > -1; --i) {
                if (m_nationalitiesInfo[i].NationalityId == nationalityId)
                    return m_nationalitiesInfo[i].NationalitySprite;
            }

            return null;
        }
    }
}
