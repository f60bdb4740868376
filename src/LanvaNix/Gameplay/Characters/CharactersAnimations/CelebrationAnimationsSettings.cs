/*
 * Holds the list of celebration animations and picks one at random. The three pickers share one
 * scheme: draw animIdx in [0, length), walk the array repeatedly while counting only the entries
 * that pass the filters, and return the entry where the count reaches animIdx. The pick is
 * therefore the match at position animIdx modulo the number of matches. When a full pass finds no
 * match, they fall back to the entry at m_defaultAnimIdx, which is not checked against the
 * filters.
 */
using UnityEngine;

namespace LanvaNix.Gameplay.Characters.CharactersAnimations
{
    [CreateAssetMenu(fileName = "CelebrationAnimsSettings", menuName = "LanvaNix/Characters/Animations/Celebration anims settings")]
    public class CelebrationAnimationsSettings : ScriptableObject
    {
        [SerializeField]
        private CelebrationAnimData[] m_animsData;
        [SerializeField]
        private int m_defaultAnimIdx;

        public CelebrationAnimationsSettings()
        {
        }

        /// <summary>
        /// The animId is the id in the animator
        /// </summary>
        public int GetCelebrationAnimId(bool isMoving, bool useDefault)
        {
            int animsLength = m_animsData.Length;
            // Random.Range with int bounds excludes the upper bound, so animIdx is below
            // animsLength. Whenever any entry matches, the counter reaches animIdx before the
            // while condition can fail.
            int animIdx = Random.Range(0, animsLength);

            int k = 0;
            while (k < animsLength)
            {
                for (int i = 0; i < animsLength; i++)
                {
                    if (m_animsData[i].MustBeMoving != isMoving)
                        continue;

                    if (m_animsData[i].CanBeUsedAsDefault != useDefault)
                        continue;

                    // Example with five entries matching at indices 1 and 3 and animIdx 4: the
                    // first pass counts k to 2, the second to 4, and the third returns entry 1,
                    // which is the match at 4 mod 2 = 0.
                    if (animIdx == k)
                    {
                        return m_animsData[i].AnimId;
                    }
                    else
                        k ++;
                }
                // If k is still 0 after a full pass, no entry passed the filters; without this
                // break, the while loop would repeat forever.
                if (k == 0)
                    break;
            }
            return m_animsData[m_defaultAnimIdx].AnimId;
        }

        /// <summary>
        /// The animId is the id in the animator
        /// </summary>
        public int GetCelebrationAnimId(bool useDefault, out bool isMoving)
        {
            // Same scheme, filtered only on CanBeUsedAsDefault. The chosen entry's MustBeMoving is
            // reported through isMoving, including when the fallback entry is used.
            int animsLength = m_animsData.Length;
            int animIdx = Random.Range(0, animsLength);

            int k = 0;
            while (k < animsLength)
            {
                for (int i = 0; i < animsLength; i++)
                {
                    if (m_animsData[i].CanBeUsedAsDefault != useDefault)
                        continue;                               

                    if (animIdx == k)
                    {
                        isMoving = m_animsData[i].MustBeMoving;
                        return m_animsData[i].AnimId;
                    }
                    else
                        k++;
                }
                if (k == 0)
                    break;
            }
            isMoving = m_animsData[m_defaultAnimIdx].MustBeMoving;
            return m_animsData[m_defaultAnimIdx].AnimId;
        }

        /// <summary>
        /// Returns the whole entry, filtered only on CanBeUsedAsDefault, so callers get both AnimId
        /// and AnimDuration.
        /// </summary>
        public CelebrationAnimData GetCelebrationAnimData(bool useDefault)
        {
            int animsLength = m_animsData.Length;
            int animIdx = Random.Range(0, animsLength);

            int k = 0;
            while (k < animsLength)
            {
                for (int i = 0; i < animsLength; i++)
                {
                    if (m_animsData[i].CanBeUsedAsDefault != useDefault)
                        continue;

                    if (animIdx == k)
                    {
                        return m_animsData[i];
                    }
                    else
                        k++;
                }
                if (k == 0)
                    break;
            }
            return m_animsData[m_defaultAnimIdx];
        }

        [System.Serializable]
        public class CelebrationAnimData
        {          
            [Header("General")]
            [SerializeField]
            private int m_animId;
            [SerializeField]
            private float m_animDuration;

            [Header("Usage")]
            [SerializeField]
            private bool m_canBeUsedAsDefault;
            /// <summary>
            /// New entries require movement unless this is unchecked.
            /// </summary>
            [SerializeField]
            private bool m_mustBeMoving = true;

            public int AnimId { get { return m_animId; } }
            public bool MustBeMoving { get { return m_mustBeMoving; } }
            public bool CanBeUsedAsDefault { get { return m_canBeUsedAsDefault; } }
            public float AnimDuration { get { return m_animDuration; } }
        }
    }
}
