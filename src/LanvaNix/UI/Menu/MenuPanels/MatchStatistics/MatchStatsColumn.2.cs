/*
 * A stats list column that stores an optional click action and can recolor its background.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Menu.MenuPanels.MatchStatistics
{
    public class MatchStatsColumn : MonoBehaviour
    {
        [SerializeField]
        [Header("UI")]
        private Graphic m_background;

        private Action m_onButtonClicked;

        public void Init(Action onButtonClicked)
        {
            m_onButtonClicked = onButtonClicked;
        }

        public void SetBackgroundColor(Color color)
        {
            m_background.color = color;
        }

        public void OnColumnClicked()
        {
            // If Init never supplied an action, a click on the column does nothing.
            if(m_onButtonClicked != null)
            {
                m_onButtonClicked();
            }
        }

    }
}
