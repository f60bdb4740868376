/*
 * Base for one row of a stats list. It holds the background, team logo and rank text, and lets the
 * container recolor the row's background.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Menu.MenuPanels.MatchStatistics
{
    public abstract class IMatchStatsPart : MonoBehaviour
    {

        [Header("UI", order = 0)]
        [Header("General", order = 0)]
        [SerializeField]
        private Graphic m_background;
        [SerializeField]
        protected Image m_teamLogo;
        [SerializeField]
        protected Text m_currentRankText;

        [NonSerialized]
        protected int m_currentRank;

        public void ChangeBackgroundColor(Color color)
        {
            m_background.color = color;
        }
    }
}
