/*
 * Popup announcing a championship event. PrepareForDisplay looks up the event's settings by ID,
 * then sets the background, title and description, starts the rotating icon and, if the settings
 * allow, the particle effects. It shows the player's selected team logo and schedules an automatic
 * hide. On hide, the popup either destroys itself after a delay or stops the icon so it can be
 * shown again. The overrides keep it off the navigation list and away from back-button and
 * new-panel hiding.
 */
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement;
using LanvaNix.Saves;
using UnityCustom;
using UnityCustom.CustomUI;
using UnityCustom.Graphics.Fx;
using UnityCustom.Localization;
using UnityCustom.Saves;
using LanvaNix.UI.Menu.MenuPanels.ChampionshipEventsUi;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Menu.MenuPanels
{
	/// <summary>
	/// A popup panel that informs the player of championship events, like a new season, a qualification, a win, etc.
	/// </summary>
	public class ChampionshipEventPopup : BaseCanvas
	{

		#region serialized fields
		[Header("UI", order = 0)]
		[Header("General", order = 1)]
		[SerializeField]
		private Image m_background = null;

		[SerializeField]
		private LocalizedUIText m_eventTitleText = null;

		[SerializeField]
		private LocalizedUIText m_eventDescText = null;

		[SerializeField]
		private RotatingImageUI m_rotationIcon = null;
		
		[Header("Team UI")]
		[SerializeField]
		private Image m_teamLogo = null;

		[Header("FX")] 
		[SerializeField] 
		private ParticleSystemsContainer[] m_fxContainers = null;

		[Header("UI settings")]
		[SerializeField]
		private ChampionshipEventsUiSettings m_uiSettings = null;

		[SerializeField]
		private bool m_destroyOnHide = false;

		[Header("Lifecycle")] 
		[SerializeField]
		private float m_autoHideDelay = 4.0f;

		[SerializeField]
		private float m_destroyDelay = 2.0f;

		#endregion

		/// <summary>
		/// The values are explicit and not consecutive, so a new entry needs a value that does not
		/// collide with an existing one.
		/// </summary>
		public enum ChampionshipEvents
		{
			NEW_SEASON = 0,
			QUALIFIED_PLAY_OFF = 10,
			QUALIFIED_QUARTER_FINALS = 40,
			QUALIFIED_SEMI_FINALS = 50,
			QUALIFIED_FINALS = 60,
			WINNER = 70,
			LOST = 100 //Special
		}

		private void OnDestroy()
		{
			// Stops a pending HideDelayed timer along with any other coroutine on this popup.
			StopAllCoroutines();
		}

		public void PrepareForDisplay(int eventId)
		{
			// Every field below comes from this one settings entry for the event ID.
			ChampionshipEventsUiSettings.ChampionshipEventSettings settings = m_uiSettings.GetChampionshipEventSettings(eventId);

			//Set bg
			m_background.color = settings.BackgroundColor;

			//Set titles
			m_eventTitleText.RefreshText(settings.TitleTextId);
			m_eventDescText.RefreshText(settings.DescTextId);

			//Enable animation
			if (m_rotationIcon != null)
			{
				m_rotationIcon.Enable();
			}

			//Setup fx container
			if (settings.PlayFx)
			{
				// Plays every effect container; the order does not change the result.
				for (int i = m_fxContainers.Length - 1; i > -1; --i)
				{
					m_fxContainers[i].Play();
				}
			}

			//Show the selected team's logo
			TeamsDatabaseManager teamsDatabaseManager = GlobalManager.Instance.TeamDatabaseManager;
			// The logo follows the selected team ID in the saves. The saves singleton must be a
			// GameSavesManager for the cast to yield an object.
			var teamConfigToUse = teamsDatabaseManager.GetTeamConfig((IGameSavesManager.Instance as GameSavesManager).GetSelectedTeamId());
			m_teamLogo.sprite = ResourcesManager.Instance.UiFactoryCenter.GetTeamLogo(teamConfigToUse.LogoSpriteId);

			// A delay of zero or less leaves the popup up until something else hides it. Each call
			// with a positive delay starts its own timer.
			if (m_autoHideDelay > 0)
			{
				StartCoroutine(HideDelayed());
			}
		}

		IEnumerator HideDelayed()
		{
			yield return new WaitForSeconds(m_autoHideDelay);

			// Hides with hide type 0 once m_autoHideDelay seconds (4 by default) have passed.
			Hide(0);
		}

		protected override void OnHide(int hideType)
		{
			base.OnHide(hideType);
			if (m_destroyOnHide)
			{
				// The object is destroyed m_destroyDelay seconds after hiding, 2 by default.
				Destroy(gameObject, m_destroyDelay);
			}
			else
			{
				if (m_rotationIcon != null)
				{
					// A kept popup stops spinning until the next PrepareForDisplay re-enables the
					// icon.
					m_rotationIcon.Disable();
				}
			}
		}

		/// <summary>
		/// The back button never closes this popup.
		/// </summary>
		public override bool CanHideOnBack()
		{
			//Can't hide with back
			return false;
		}

		/// <summary>
		/// Opening another panel leaves this popup shown.
		/// </summary>
		public override bool HideOnNewPanelDisplayed()
		{
			return false;
		}

		/// <summary>
		/// The popup is never added to the navigation list, so back navigation skips it.
		/// </summary>
		public override bool MustAddToNavigationList()
		{
			return false;
		}

		public override bool IsPopup()
		{
			return true;
		}
	}
}
