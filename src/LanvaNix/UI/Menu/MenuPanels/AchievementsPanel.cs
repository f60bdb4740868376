/*
 * Achievements menu panel whose buttons go back, go to the home panel, or open the Game Center or
 * Google Play Games achievement screens. Each handler plays the OK click sound when its call
 * reports success and the error sound otherwise.
 */
using LanvaNix.MenuManagement;
using UnityCustom.CustomUI.AchievementsUI;
using UnityCustom.Social.SocialNetworks;
using UnityCustom.Sounds.UISounds;

namespace LanvaNix.UI.Menu.MenuPanels
{
	public class AchievementsPanel : BaseAchievementCanvas
	{
        #region UI callbacks
        public void OnBackClicked()
        {
            // OnPanelBack reports whether a back step actually happened, and that choice picks the
            // sound.
            if (Singleton<MenuSceneManager>.Instance.OnPanelBack())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnHomeClicked()
        {
           // The home panel request may be refused, in which case the error sound plays.
           if( Singleton<MenuSceneManager>.Instance.TryDisplayHomePanel())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnGameCenterClicked()
        {
            SocialNetworksManager socialNetworksManager = Singleton<GlobalManager>.Instance.SocialNetworksManager;
            // The Game Center screen may fail to open, in which case the error sound plays.
            if (socialNetworksManager.TryDisplayGameCenterAchievementUi())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnGooglePlayGamesClicked()
        {
            SocialNetworksManager socialNetworksManager = Singleton<GlobalManager>.Instance.SocialNetworksManager;
            // Same pattern for Google Play Games: the returned bool picks the sound.
            if (socialNetworksManager.TryDisplayGooglePlayGamesAchievementUi())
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
