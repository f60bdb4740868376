/*
 * Column of a statistics table, with a background that can be tinted and an optional click
 * callback set through Init.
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
        private Graphic m_background = null;

        // Data
        Action m_onButtonClicked = null;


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
            // Clicks before Init, or with a null callback, are ignored.
            if (m_onButtonClicked != null)
            {
	    	    m_onButtonClicked();
            }
	    }
	}
}
