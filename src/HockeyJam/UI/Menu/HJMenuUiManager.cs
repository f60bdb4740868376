/*
 * Shows the world cup popup on request, first loading its panel when it has no canvas yet, then
 * displaying it once it is ready.
 */
using LanvaNix.UI.Menu;
using UnityCustom.CustomUI.PanelLoading;
using UnityEngine;

namespace HockeyJam.UI.Menu
{
	/**
	 * Main menu UI manager.
	 */
	public class HJMenuUiManager : MenuUiManager
	{
		#region Attributes

		#region Editor Interface

		[Header( "Hockey" ), SerializeField]
		private BasePanelInfo m_worldCupPopup;

		#endregion

		#endregion
		#region Public

		/// <summary>
		/// Returns false only when the popup is already displayed; true means display was
		/// requested, either right away or after loading.
		/// </summary>
		public bool TryDisplayWorldCupPopup()
		{
			if ( m_worldCupPopup.Canvas != null && m_worldCupPopup.Canvas.IsDisplayed == true )
				return false;

			if ( m_worldCupPopup.Canvas == null )
			{
				TryLoadPanel( m_worldCupPopup, OnWorldCupPopupReadyToDisplay, false );
			}
			else
			{
				OnWorldCupPopupReadyToDisplay( m_worldCupPopup );
			}

			return true;
		}

		#endregion
		#region Private

		private void OnWorldCupPopupReadyToDisplay( BasePanelInfo panelInfo )
		{
			DisplayPanelDefault( m_worldCupPopup.Canvas );
		}

		#endregion
	}
}
