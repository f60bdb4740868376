/*
 * Base for a row of a statistics table. It holds the background, team logo and rank text that
 * subclasses fill, and lets the container recolor the background.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using UnityCustom.Localization; // LocalizedUIText

namespace LanvaNix.UI.Menu.MenuPanels.MatchStatistics
{
    public abstract class IMatchStatsPart : MonoBehaviour
    {
        [Header("General", order = 0)]
        [SerializeField]
        [Header("UI", order = 0)]
        private Graphic m_background = null;
        [SerializeField] protected Image m_teamLogo = null;
        [SerializeField] protected Text m_currentRankText = null;

        // Data
        [NonSerialized] protected int m_currentRank;


        /// <summary>
        /// Tints the row background; the leaderboard container calls it to set the selected-team or
        /// other-team color.
        /// </summary>
        public void ChangeBackgroundColor(Color color)
        {
            m_background.color = color;
        }
    }
}
