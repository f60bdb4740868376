using LanvaNix.MenuManagement;
using System;
using UnityCustom.CustomAnalytics;
using UnityCustom.CustomUI;
using UnityCustom.CustomUtils;
using UnityCustom.Saves;
using UnityCustom.Sounds.UISounds;
using UnityEngine;

namespace HockeyJam.UI.Menu.MenuPanels
{
    /// <summary>
    /// Class that manages the worl cup popup dsiplay in the menu panel
    /// </summary>
    public class HJWorldCupPopup : BaseCanvas
    {
        #region Attributes

        /// <summary>
        /// The defaults point at French pages. For any other saved language the "fr/" segment is
        /// removed, so each link must contain "fr/" exactly where the language segment sits.
        /// </summary>
        [SerializeField, Header("World cup links")] private string m_ticketsLink = "https://tickets.iihfworlds2017.com/fr/tickets/";
        [SerializeField] private string m_worldCupLink = "http://www.iihfworlds2017.com/fr/";

        #endregion //Attributes

        #region Menu API

        /// <summary>
        /// Gets whether this panel can be hid when going back
        /// </summary>
        /// <returns>Whether this panel can be hid when going back</returns>
        public override bool CanHideOnBack()
        {
            return true;
        }

        /// <summary>
        /// Gets whether this panel must be added to the navigation list when being shown
        /// </summary>
        /// <returns>Whether this panel must be added to the navigation list when being shown</returns>
        public override bool MustAddToNavigationList()
        {
            return true;
        }

        /// <summary>
        /// Gets whether this panel is a popup window
        /// </summary>
        /// <returns>Whether this panel is a popup window</returns>
        public override bool IsPopup()
        {
            return true;
        }

        /// <summary>
        /// Gets whether this panel must be hidden when another panel is displayed afterwards
        /// </summary>
        /// <returns>Whether this panel must be hidden when another panel is displayed afterwards</returns>
        public override bool HideOnNewPanelDisplayed()
        {
            // Returning false keeps this popup visible when another panel opens on top of it.
            return false;
        }

        #endregion //Menu API

        #region Events

        /// <summary>
        /// Called when the buy tickets button is clicked
        /// </summary>
        public void OnBuyTicketsClicked()
        {
            AnalyticsManager.SendEvent( "World hockey tickets" );
            UISoundPlayer.PlayClickSoundOk();

            string targetedLink = m_ticketsLink;

            // Only French keeps the link as it is. Every other language, including English, gets
            // the version with the "fr/" segment stripped.
            if( Singleton<IGameSavesManager>.Instance.GetLocalPlayerGameOptionsSaveObject().LocalizationLanguage != SystemLanguage.French )
            {
                // Replace removes every "fr/" in the string, not only the language segment. For
                // example, ".../fr/tickets/" becomes ".../tickets/".
                targetedLink = targetedLink.Replace( "fr/", String.Empty );
            }

            WebUtils.OpenURL( targetedLink );
        }

        /// <summary>
        /// Called when the world cup link is clicked
        /// </summary>
        public void OnWorldCupLinkClicked()
        {
            AnalyticsManager.SendEvent( "World hockey link" );
            UISoundPlayer.PlayClickSoundOk();

            string targetedLink = m_worldCupLink;

            if( Singleton<IGameSavesManager>.Instance.GetLocalPlayerGameOptionsSaveObject().LocalizationLanguage != SystemLanguage.French )
            {
                targetedLink = targetedLink.Replace( "fr/", String.Empty );
            }

            WebUtils.OpenURL( targetedLink );
        }

        /// <summary>
        /// Called when the back button has been clicked
        /// </summary>
        public void OnBackClicked()
        {
            // The click sound follows the result of the back navigation: the OK sound if it
            // succeeded, the error sound otherwise.
            if( Singleton<MenuSceneManager>.Instance.OnPanelBack() )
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
