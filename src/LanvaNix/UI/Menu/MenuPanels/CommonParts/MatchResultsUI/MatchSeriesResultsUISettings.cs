/*
 * Asset holding the localized letter IDs and the colors for the victory and defeat counters.
 * MatchSeriesResultsUIPart reads them through read-only getters.
 */
using UnityCustom.Localization;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels.CommonParts.MatchResultsUI
{
	[CreateAssetMenu(fileName = "MatchResultsUISettings", menuName = "LanvaNix/UI/Common Parts/Result parts/Match results UI settings")]
	public class MatchSeriesResultsUISettings : ScriptableObject
	{
		/// <summary>
		/// Localization key of the text appended after the victory count.
		/// </summary>
		[StringID]
		[SerializeField]
		private int m_victoryLetterTextID = 0;
		[SerializeField]
		private Color m_victoryColor;


		/// <summary>
		/// Localization key of the text appended after the defeat count.
		/// </summary>
		[StringID]
		[SerializeField]
		private int m_defeatLetterTextID = 0;
		/// <summary>
		/// Applied to the defeats text by MatchSeriesResultsUIPart.Init.
		/// </summary>
		[SerializeField]
		private Color m_defeatColor;

		public int VictoryLetterTextId
		{
			get
			{
				return m_victoryLetterTextID;
			}
		}

		public Color VictoryColor
		{
			get
			{
				return m_victoryColor;
			}
		}

		public int DefeatLetterTextId
		{
			get
			{
				return m_defeatLetterTextID;
			}

			
		}

		public Color DefeatColor
		{
			get
			{
				return m_defeatColor;
			}

			 
		}
	}
}
