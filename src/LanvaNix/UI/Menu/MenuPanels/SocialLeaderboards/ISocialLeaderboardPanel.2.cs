/*
 * Base class for the social leaderboard panels, sharing row creation, row ordering, the position
 * and total display, the share button, and the back, home and invite handlers. Subclasses must
 * call PrepareToDisplay before using m_displayedParts, then build rows with
 * CreateSocialLeaderboardPart and DisplayPart in the order they should appear.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using UnityCustom.CustomUI;
using UnityCustom.CustomUtils;
using UnityCustom.Localization;
using UnityCustom.Popups;
using UnityCustom.Sounds.UISounds;

using LanvaNix.MenuManagement;

namespace LanvaNix.UI.Menu.MenuPanels.SocialLeaderboards
{
	public abstract class ISocialLeaderboardPanel : BaseCanvas
	{
		[SerializeField]
		[Header("Leaderboards")]
		private GameObject m_leaderboardPartPrefab;

		[SerializeField]
		private Transform m_leaderboardPartsParent;

		[SerializeField]
		[Header("Leaderboard Data")]
		private GameObject m_leaderboardPositionDataParent;

		[SerializeField]
		private Text m_currentLeaderboardPositionText;

		[SerializeField]
		private Text m_totalLeaderboardEntriesText;

		[SerializeField]
		[Header("Sharing")]
		private Button m_shareButton;

		[SerializeField]
		[Header("UI settings")]
		protected SocialLeaderboardsUiSettings m_uiSettings;

		/// <summary>
		/// Rows currently under the visible parent, in display order; created lazily in
		/// PrepareToDisplay.
		/// </summary>
		[System.NonSerialized]
		protected List<ISocialLeaderboardPart> m_displayedParts;

		//---------------------------------------------------------------------
		//	Public methods
		//---------------------------------------------------------------------
		public virtual void PrepareToDisplay()
		{
			if (m_displayedParts == null) m_displayedParts = new List<ISocialLeaderboardPart>();
		}

		/// <summary>
		/// Instantiates the prefab with no parent; DisplayPart later moves it under the visible
		/// parent. The result is null if the prefab has no ISocialLeaderboardPart component.
		/// </summary>
		protected ISocialLeaderboardPart CreateSocialLeaderboardPart()
		{
			GameObject	RankingPartGO = GameObject.Instantiate(m_leaderboardPartPrefab) as GameObject;
			return RankingPartGO.GetComponent<ISocialLeaderboardPart>();
		}

		protected void DisplayPart(ISocialLeaderboardPart part)
		{
			Transform partTransform = part.transform;
			// A row is reparented, rescaled to one and listed only the first time; calling again
			// for a listed row only reorders it.
			if (!m_displayedParts.Contains(part))
			{
				partTransform.SetParent(m_leaderboardPartsParent, false);
				partTransform.localScale = Vector3Utils.VECTOR3_ONE;
				m_displayedParts.Add(part);
			}

			// Every call moves the row to the end, so the order of DisplayPart calls sets the
			// on-screen order.
			PlacePartAsLastSibling(partTransform);
		}

		protected void PlacePartAsLastSibling(Transform partTransform)
		{
			partTransform.SetAsLastSibling();
		}

		protected virtual void DisplayShareButtons(bool display)
		{
			m_shareButton.gameObject.SetActive(display);
		}

		protected void UpdateLederboardData(int leaderboardPosition, int leaderboardEntries)
		{
			if (!m_leaderboardPositionDataParent.activeInHierarchy)
			{
				m_leaderboardPositionDataParent.SetActive(true);
			}

			// Positions of zero or below show dashes. For example, position 3 with 120 entries
			// shows "3" and "/120", while position 0 shows "-" and "/ -".
			if (leaderboardPosition > 0) m_currentLeaderboardPositionText.text  = leaderboardPosition.ToString();
			else                         m_currentLeaderboardPositionText.text  = "-";
			if (leaderboardPosition > 0) m_totalLeaderboardEntriesText.text	 = "/" + leaderboardEntries;
			else                         m_totalLeaderboardEntriesText.text	 = "/ -";
		}

		protected void HideLeaderboardData()
		{
			if (m_leaderboardPositionDataParent.activeInHierarchy)
			{
				m_leaderboardPositionDataParent.SetActive(false);
			}
		}

		/// <summary>
		/// The result of the menu navigation only chooses the ok or error click sound.
		/// </summary>
		public void OnBackClicked()
		{
			if (MenuSceneManager.Instance.OnPanelBack())
			{
				UISoundPlayer.PlayClickSoundOk();
			}
			else
			{
				UISoundPlayer.PlayClickSoundError();
			}
		}

		public void OnInviteFacebookFriendsClicked()
		{
			GlobalManager.Instance.TryInviteFacebookFriends(true);
			UISoundPlayer.PlayClickSoundOk();
		}

		public void OnHomeClicked()
		{
			if (MenuSceneManager.Instance.TryDisplayHomePanel())
			{
				UISoundPlayer.PlayClickSoundOk();
			}
			else
			{
				UISoundPlayer.PlayClickSoundError();
			}
		}

		/// <summary>
		/// Does nothing by default; panels that support sharing override it.
		/// </summary>
		public virtual void OnShareButtonClicked()
		{
		}
	}
}
