using LanvaNix.MenuManagement;
using LanvaNix.UI.Menu.MenuPanels;
using UnityCustom.CustomAnalytics;
using UnityCustom.Sounds.UISounds;
using UnityEngine;
using UnityEngine.UI;

namespace HockeyJam.UI.Menu.MenuPanels
{
    /// <summary>
    /// Class that manages the home panel in the main menu for the Hockey Jam project
    /// </summary>
    public class HJHomePanel : HomePanel
    {
        #region Attributes

        [SerializeField, Header("Wolrd cup info")]
        private string m_worldCupUrl;

        #endregion //Attributes

        #region Events

        /// <summary>
        /// Called when the world cup button has been clicked
        /// </summary>
        public void OnWorldCupClicked()
        {
            // The analytics event is sent on every click, even when the popup cannot be shown.
            AnalyticsManager.SendEvent( "World hockey popup" );
            // The cast gives null if the menu UI manager is not an HJMenuUiManager, and the call
            // then throws a NullReferenceException. The boolean result picks the OK or error click
            // sound.
            if( ( Singleton<MenuSceneManager>.Instance.UiManager as HJMenuUiManager ).TryDisplayWorldCupPopup() )
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        #endregion //Events
    }
}
