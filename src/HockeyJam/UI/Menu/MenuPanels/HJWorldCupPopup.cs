/*
 * Promotional popup with two link buttons and a back button. Its overrides make it a popup that is
 * added to the navigation list, closes on back, and stays visible when another panel is displayed.
 * Each link handler logs an event, plays a click sound and opens its configured link. The French
 * path segment is dropped unless the saved player language is French.
 */
using LanvaNix.MenuManagement;
using UnityCustom.CustomAnalytics;
using UnityCustom.CustomUI;
using UnityCustom.CustomUtils;
using UnityCustom.Saves;
using UnityCustom.Sounds.UISounds;
using UnityEngine;

namespace HockeyJam.UI.Menu.MenuPanels
{
    public class HJWorldCupPopup : BaseCanvas
    {
        #region Serialized Fields
        [SerializeField]
        [Header("World cup links")]
        private string m_ticketsLink = "https://tickets.iihfworlds2017.com/fr/tickets/";
        [SerializeField]
        private string m_worldCupLink = "http://www.iihfworlds2017.com/fr/";
        #endregion

        #region BaseCanvax Override
        public override bool CanHideOnBack()
        {
            return true;
        }

        public override bool MustAddToNavigationList()
        {
            return true;
        }

        public override bool IsPopup()
        {
            return true;
        }

        public override bool HideOnNewPanelDisplayed()
        {
            return false;
        }
        #endregion

        #region Click Event Handling
        public void OnBuyTicketsClicked()
        {
            AnalyticsManager.SendEvent("World hockey tickets");
            UISoundPlayer.PlayClickSoundOk();
            string url = m_ticketsLink;
            // Every "fr/" occurrence is removed, so a path "/fr/tickets/" becomes "/tickets/". A
            // link without that segment opens unchanged.
            if (Singleton<IGameSavesManager>.Instance.GetLocalPlayerGameOptionsSaveObject().LocalizationLanguage != SystemLanguage.French)
            {
                url = url.Replace("fr/", string.Empty);
            }
            WebUtils.OpenURL(url);
        }

        public void OnWorldCupLinkClicked()
        {
            AnalyticsManager.SendEvent("World hockey link");
            UISoundPlayer.PlayClickSoundOk();
            string url = m_worldCupLink;
            if (Singleton<IGameSavesManager>.Instance.GetLocalPlayerGameOptionsSaveObject().LocalizationLanguage != SystemLanguage.French)
            {
                url = url.Replace("fr/", string.Empty);
            }
            WebUtils.OpenURL(url);
        }

        public void OnBackClicked()
        {
            // The menu scene manager performs the back step and reports whether it happened, and
            // that result picks the click sound.
            if (Singleton<MenuSceneManager>.Instance.OnPanelBack())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }
        #endregion
    }
}
