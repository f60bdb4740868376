/*
 * Base for a scrollable statistics table of rows of type T. It allocates a fixed-size row array,
 * places each row in the scroll view's content and destroys all rows on request, leaving the array
 * null.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using UnityCustom;
using UnityCustom.CustomUtils;

namespace LanvaNix.UI.Menu.MenuPanels.MatchStatistics
{
    public abstract class TMatchStatsContainer<T> : MonoBehaviour where T : IMatchStatsPart
    {
        [SerializeField]
        [Header("UI")]
        private ScrollRect m_itemsScrollRect = null;

        [SerializeField]
        [Header("Columns")]
        private MatchStatsColumn[] m_columns = null;

        [NonSerialized] protected T[] m_statsParts;


        public bool WasInit()
        {
            return m_statsParts != null;
        }

        /// <summary>
        /// Allocates the slots only; rows must then be set by AddStatsItem for every index from 0
        /// to partsCnt - 1.
        /// </summary>
        public void Init(int partsCnt)
        {
            m_statsParts = new T[partsCnt];
        }

        protected void AddStatsItem(T item, int itemIdx)
        {
            m_statsParts[itemIdx] = item;

            var transform = item.transform;
            // Parenting with false keeps the row's local layout, and the scale is forced back to
            // one.
            transform.SetParent(m_itemsScrollRect.content, false);
            transform.localScale = Vector3Utils.VECTOR3_ONE;
        }

        protected void TryDestroyStatsParts()
        {
            if (m_statsParts == null)
            {
                return;
            }

            // Destroys the row objects and then sets the array to null, which makes WasInit false
            // and lets a later build start over.
            for (int i = m_statsParts.Length - 1; i > -1; --i)
            {
                Destroy(m_statsParts[i].gameObject);
            }

            m_statsParts = null;
        }
    }
}
