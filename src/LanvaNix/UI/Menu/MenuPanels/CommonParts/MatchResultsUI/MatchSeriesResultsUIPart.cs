/*
 * Win and loss counter shown as two texts: each count followed by a localized letter. Init applies
 * the colors from the settings asset, and UpdateUi rewrites both texts whenever the tally changes.
 */
using System.Text;
using UnityCustom.Localization;
using UnityEngine;
using UnityEngine.UI;
using UnityCustom;

namespace LanvaNix.UI.Menu.MenuPanels.CommonParts.MatchResultsUI
{
	public class MatchSeriesResultsUIPart : MonoBehaviour
	{

		#region serialized fields

		[Header("UI")]
		[SerializeField]
		private Text m_victoriesText = null;

		[SerializeField]
		private Text m_defeatsText = null;

		[Header("Settings")]
		[SerializeField]
		private MatchSeriesResultsUISettings m_matchSeriesResultsUiSettings = null;



		#endregion

		public void Init()
		{
			// Init only sets colors, so UpdateUi can be called many times without calling Init
			// again.
			m_victoriesText.color = m_matchSeriesResultsUiSettings.VictoryColor;
			m_defeatsText.color = m_matchSeriesResultsUiSettings.DefeatColor;
		}

		public void UpdateUi(int victories, int defeats)
		{
			LocalizationManager localizationManager = LocalizationManager.Instance;
			// Integer plus string concatenates: 3 victories and a letter string "W" give "3W".
			m_victoriesText.text = victories + localizationManager.GetString(m_matchSeriesResultsUiSettings.VictoryLetterTextId);
			m_defeatsText.text = defeats + localizationManager.GetString(m_matchSeriesResultsUiSettings.DefeatLetterTextId);
		}

	}
}
