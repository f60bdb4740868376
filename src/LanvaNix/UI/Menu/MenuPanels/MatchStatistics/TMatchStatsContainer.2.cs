/*
 * Generic holder for the rows of a stats list. Init allocates a fixed array, AddStatsItem stores
 * each row at its index and parents it under the scroll view's content, and TryDestroyStatsParts
 * destroys the rows and clears the array. As a result, WasInit is true only between Init and the
 * next destroy.
 */
using System;
using UnityCustom.CustomUtils;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Menu.MenuPanels.MatchStatistics
{
    public abstract class TMatchStatsContainer<T> : MonoBehaviour where T : IMatchStatsPart
    {
        [Header("UI")]
        [SerializeField]
        private ScrollRect m_itemsScrollRect;
        [Header("Columns")]
        [SerializeField]
        private MatchStatsColumn[] m_columns;

        [NonSerialized]
        protected T[] m_statsParts;

        public bool WasInit()
        {
            return m_statsParts != null;
        }

        public void Init(int partsCnt)
        {
            m_statsParts = new T[partsCnt];
        }

        protected void AddStatsItem(T item, int itemIdx)
        {
            m_statsParts[itemIdx] = item;
            Transform streakPartTransform = item.transform;
            // Passing false for worldPositionStays keeps the row's local layout under the content,
            // and the scale is then reset to one.
            streakPartTransform.SetParent(m_itemsScrollRect.content, false);
            streakPartTransform.localScale = Vector3Utils.VECTOR3_ONE;
        }

        protected void TryDestroyStatsParts()
        {
            if (m_statsParts == null)
            {
                return;
            }

            for(int k = m_statsParts.Length - 1; k > -1; k--)
            {
                GameObject.Destroy(m_statsParts[k].gameObject);
            }
            m_statsParts = null;
        }   
    }
}
