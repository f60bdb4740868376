/*
 * Shows a series of invitation parts, one per step of a linked achievement, and keeps them in line
 * with the saved achievement progress and the count of validated invitations. PrepareToDisplay
 * must run before the panel is shown. On its first call it looks up the achievement and gives each
 * part its friend count, reward and click callback. On every call it hooks the invitation event,
 * redraws the parts and asks the Facebook manager to validate invites. When that event fires the
 * parts are redrawn one frame later, and OnDisable drops the hook.
 */
using UnityCustom;
using UnityCustom.CustomUI;
using UnityCustom.Sounds.UISounds;
using System.Collections;
using UnityEngine;
using Achievement = UnityCustom.MetaGame.Achievements.BaseAchievementItemsContainer.AchievementItemData;
using LanvaNix.MetaGame.Achievements;
using LanvaNix.UI.Menu.MenuPanels.FacebookInvitationsUi;
using LanvaNix.MenuManagement;
using UnityCustom.Localization;
using UnityCustom.Social.SocialNetworks.FacebookNetwork;
using UnityCustom.Social.SocialNetworks;
using UnityCustom.CustomAnalytics;
using UnityCustom.MetaGame.Achievements;
using UnityCustom.Saves.SocialSaves;
using UnityCustom.Saves;

namespace LanvaNix.UI.Menu.MenuPanels
{
	public class FacebookInvitationPanel : BaseCanvas
	{
		#region Fields and properties
		//Serialized fields and properties
		#region Validation state
		[Header("Facebook invitations")]
		[SerializeField]
		private FacebookInvitationPart[] m_invitationParts = null;

		/// <summary>
		/// Id of the achievement whose steps define the parts; part i is bound to step i by index,
		/// so there must be no more parts than steps.
		/// </summary>
		[SerializeField]
		private int m_linkedAchievementId = 0;
		#endregion

		#region Ui
		[SerializeField]
		private LocalizedUIText m_invitedFriendsText = null;
		#endregion
		#endregion

		#region Fields and properties
		//Non serialized fields and properties
		#region Achievement
		[System.NonSerialized]
		Achievement m_linkedAchievementData = null;
		#endregion
		#endregion

		#region Settings
		/// <summary>
		/// Token in the localized invited-friends text that RefreshParts replaces with the number
		/// of validated invitations.
		/// </summary>
		[SerializeField]
		private string m_invitedFriendReplacedString = "$";
		#endregion


		//--------------------------------------------------------------
		#region Init by canvas enabling
		private void OnDisable()
		{
			SocialNetworksManager socialNetworksManager = Singleton<SocialNetworksManager>.Instance;
			if (socialNetworksManager != null)
			{
				socialNetworksManager.TryRegisterOnAppValitedEvent (OnFacebookInvitationsConfirmed, false);
			}
		}
		#endregion

		#region Display routine
		public void PrepareToDisplay()
		{
			// Parts are initialized only once, on the first display; the listener is registered on each display.
			if (m_linkedAchievementData == null)
			{
				AchievementsManager achievementsManager = Singleton<IAchievementsManager>.Instance as AchievementsManager;
				m_linkedAchievementData = achievementsManager.TryGetAchievementItemData (m_linkedAchievementId);

				InitParts ();
			}

			SocialNetworksManager socialNetworksManager = Singleton<SocialNetworksManager>.Instance;
			if (socialNetworksManager != null)
			{
				// The call with false, the same one OnDisable makes, comes before the call with
				// true so that repeated displays leave a single registration.
				socialNetworksManager.TryRegisterOnAppValitedEvent (OnFacebookInvitationsConfirmed, false);
				socialNetworksManager.TryRegisterOnAppValitedEvent (OnFacebookInvitationsConfirmed, true);
			}

			RefreshParts ();

			UpdateValidatedInvitations ();

			AnalyticsManager.SendEvent ("FacebookInvitesScreen");
		}

		private void InitParts()
		{
			int partsCount = m_invitationParts.Length;
			AchievementStep[] achievementSteps = m_linkedAchievementData.AchievementItem.AchievementSteps;

			for(int i = 0; i < partsCount; ++i)
			{
				// The step's validation value is cast to int and shown as the number of friends to
				// invite.
				m_invitationParts [i].Init (
					(int)achievementSteps [i].ValidationValue,
					achievementSteps [i].ValidationReward,
					OnInvitationPartClicked);
			}
		}

		private void RefreshParts()
		{
			int partsCount = m_invitationParts.Length;

			// Parts up to this index are validated and the next one is the current step; for
			// example with 1, parts 0 and 1 show as validated, part 2 gets the invite button and
			// the rest stay locked.
			int lastStepValidatedIdx = m_linkedAchievementData.AchievementSaveObject.LastStepValidated;
			for(int i = 0; i < partsCount; ++i)
			{
				m_invitationParts [i].Refresh (
					i <= lastStepValidatedIdx,
					i == lastStepValidatedIdx + 1);
			}


			AppInvitesDataSaveObject appInvitesDataSaveObject =
				Singleton<IGameSavesManager>.Instance.GetAppInvitesDataSaveObject ();

			LocalizationManager localizationManager = Singleton<LocalizationManager>.Instance;

			// The localized text is fetched fresh each time and the placeholder swapped, so the
			// saved count of validated invitations appears in its place.
			m_invitedFriendsText.RefreshText (
				localizationManager.GetString (m_invitedFriendsText.StringID).Replace (
					m_invitedFriendReplacedString,
					appInvitesDataSaveObject.GetValidatedInvitations().ToString()),
				true);
		}

		private void UpdateValidatedInvitations()
		{
			SocialNetworksManager socialNetworksManager = Singleton<SocialNetworksManager>.Instance;
			if (socialNetworksManager != null)
			{
				FacebookNetworkManager facebookNetworkManager =
					socialNetworksManager.FacebookNetworkManager as FacebookNetworkManager;

				facebookNetworkManager.TryValidateAppInvites ();
			}
		}

		private void OnFacebookInvitationsConfirmed(int validatedInvitations)
		{
			// The redraw is deferred through a coroutine that yields one frame before calling
			// RefreshParts, which reads progress back from the saves.
			StartCoroutine (RefreshPartsDelayed ());
		}

		private IEnumerator RefreshPartsDelayed()
		{
			yield return null;
			RefreshParts ();
		}
		#endregion

		#region Callbacks
		public void OnInvitationPartClicked(FacebookInvitationPart clickedPart)
		{
			// Every part opens the same friend invitation, whichever part was clicked.
			Singleton<GlobalManager>.Instance.TryInviteFacebookFriends (false);
			UISoundPlayer.PlayClickSoundOk ();
		}

		public void OnBackClicked()
		{
			if (Singleton<MenuSceneManager>.Instance.OnPanelBack ())
				UISoundPlayer.PlayClickSoundOk ();
			else
				UISoundPlayer.PlayClickSoundError ();
		}

        public void OnHomeClicked()
        {
			if (Singleton<MenuSceneManager>.Instance.TryDisplayHomePanel())
                UISoundPlayer.PlayClickSoundOk();
            else
                UISoundPlayer.PlayClickSoundError();
        }
		#endregion
	}
}
