/*
 * Adds a home panel button handler that logs an analytics event and asks the menu UI manager to
 * show the championship popup. It plays an OK or error click sound depending on whether the popup
 * was shown.
 */
using UnityCustom.Sounds.UISounds;
using LanvaNix.MenuManagement;
using LanvaNix.UI.Menu.MenuPanels;
using UnityEngine;
using UnityCustom.CustomAnalytics;

namespace HockeyJam.UI.Menu.MenuPanels
{
    /// <summary>
    /// Simple overload of the controller to add world cup popup access and more button press feedbacks on the home panel.
    /// </summary>
    public class HJHomePanel : HomePanel
    {
        #region Serialized Fields
        [Header("Wolrd cup info")]
        [SerializeField]
        private string m_worldCupUrl = "";
        #endregion

        public void OnWorldCupClicked()
        {
            AnalyticsManager.SendEvent("World hockey popup");
            // The click sound follows the manager's answer, so a refused popup still gives audible
            // feedback.
            if((Singleton<MenuSceneManager>.Instance.UiManager as HJMenuUiManager).TryDisplayWorldCupPopup())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }
    }
}
