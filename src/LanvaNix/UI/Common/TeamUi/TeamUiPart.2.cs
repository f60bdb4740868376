using System;
using LanvaNix.Gameplay;
using LanvaNix.ResourcesManagement;
using UnityCustom.CustomUI;
using UnityCustom.Localization;
using UnityCustom.UI;
using UnityCustom.UI.CustomUiGraphics;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Common.TeamUi
{
	using ResourcesManagement.Teams;

	/// <summary>
	/// Team banner showing name, logo, optional team colours and score. Every optional field except
	/// the background is checked for null before use.
	/// </summary>
	public class TeamUiPart : MonoBehaviour
	{
		[SerializeField]
		private Graphic m_background;
		[SerializeField]
		private bool m_colorBackgroundWithTeamColor;
		[SerializeField]
		private LocalizedUIText m_teamNameText;
		[SerializeField]
		private bool m_colorTeamScoreWithTeamColor;
		[SerializeField]
		private Text m_teamScore;
		[SerializeField]
		private Image m_logoIcon;

		[NonSerialized]
		private TeamConfig m_teamConfig;
		[NonSerialized]
		private Action<TeamConfig> m_onTeamClicked;

		[NonSerialized]
		private int m_teamMatchId;

		/// <summary>
		/// Initialize a specific part with the required variables.
		/// </summary>
		/// <param name="teamData">Team data.</param>
		/// <param name="score">Team score.</param>
		/// <param name="teamMatchId">Team index.</param>
		public void Init (TeamData teamData, int score, int teamMatchId, ResourcesManager resourcesManager = null)
		{
			if (resourcesManager == null)
			{
				resourcesManager = ResourcesManager.Instance;
			}

			Init (teamData.TeamConfig, teamMatchId, resourcesManager);

			if (m_teamScore != null)
			{
				m_teamScore.text = score.ToString ();
			}
		}

		/// <summary>
		/// Initialize a specific part with the required variables.
		/// </summary>
		/// <param name="teamConfig">Team config.</param>
		/// <param name="score">Team score.</param>
		/// <param name="teamMatchId">Team index.</param>
		public void Init (TeamConfig teamConfig, int score, int teamMatchId, ResourcesManager resourcesManager = null)
		{
			if (resourcesManager == null)
			{
				resourcesManager = ResourcesManager.Instance;
			}

			Init (teamConfig, teamMatchId, resourcesManager);

			if (m_teamScore != null)
			{
				m_teamScore.text = score.ToString ();
			}
		}

		/// <summary>
		/// Initialize a specific part with the required variables.
		/// </summary>
		/// <param name="teamConfig">Team config.</param>
		/// <param name="teamMatchId">Team index.</param>
		public void Init (TeamConfig teamConfig, int teamMatchId, ResourcesManager resourcesManager = null)
		{
			if (resourcesManager == null)
			{
				resourcesManager = ResourcesManager.Instance;
			}

			m_teamConfig = teamConfig;
			m_teamMatchId = teamMatchId;

			if (m_teamNameText != null)
			{
				m_teamNameText.ForceRefreshText (teamConfig.TeamNameId);
			}

			if (m_logoIcon != null)
			{
				m_logoIcon.sprite = resourcesManager.UiFactoryCenter.GetTeamLogo (teamConfig.LogoSpriteId);
			}

			// Background and team name colour are applied together; the score colour is controlled
			// separately.
			if (m_colorBackgroundWithTeamColor)
			{
				SetBackgroundColor (teamConfig.GetTeamColor (m_teamMatchId));
				SetTeamNameTextColor (teamConfig.GetTeamTextColor (m_teamMatchId));
			}

			if (m_colorTeamScoreWithTeamColor)
			{
				SetTeamScoreWithTeamColor (teamConfig.GetTeamTextColor (m_teamMatchId));
			}
		}

		/// <summary>
		/// Refreshs the team score.
		/// </summary>
		/// <param name="currentScore">Current score.</param>
		public void RefreshScore (int currentScore)
		{
			// Unlike the Init overloads, this assumes a score text is assigned.
			m_teamScore.text = currentScore.ToString ();
		}

		/// <summary>
		/// Display the part as the first part of the UI, showing that it will be on the left.
		/// </summary>
		public void SetAsFirstPart ()
		{
			Parallelogram parallelogram = m_background as Parallelogram;

			if (parallelogram != null)
			{
				parallelogram.LeftAngle = 0;
			}
		}

		/// <summary>
		/// Display the part as the last part of the UI, showing that it will be on the right.
		/// </summary>
		public void SetAsLastPart ()
		{
			Parallelogram parallelogram = m_background as Parallelogram;

			if (parallelogram != null)
			{
				parallelogram.RightAngle = 0;
			}
		}

		/// <summary>
		/// Sets the background color with team color.
		/// </summary>
		public void SetBackgroundTeamColor ()
		{
			SetBackgroundColor (m_teamConfig.GetTeamColor (m_teamMatchId));
			SetTeamNameTextColor (m_teamConfig.GetTeamTextColor (m_teamMatchId));
		}

		/// <summary>
		/// Sets the color of the background.
		/// </summary>
		/// <param name="backgroundColor">Background color.</param>
		public void SetBackgroundColor (Color backgroundColor)
		{
			m_background.color = backgroundColor;
		}

		/// <summary>
		/// Sets the color of the team name's text.
		/// </summary>
		/// <param name="color">Color.</param>
		public void SetTeamNameTextColor (Color color)
		{
			if (m_teamNameText != null)
			{
				m_teamNameText.ChangeTextColor (color);
			}
		}

		public void SetTeamScoreWithTeamColor (Color color)
		{
			if (m_teamScore != null)
			{
				m_teamScore.color = color;
			}
		}

		/// <summary>
		/// Invokes the OnTeamClicked delegate attached to the team's part.
		/// </summary>
		public void OnTeamButtonClicked ()
		{
			// Does nothing when no click handler is set.
			if (m_onTeamClicked != null)
			{
				m_onTeamClicked.Invoke (m_teamConfig);
			}
		}

		public TeamConfig TeamConfig
		{
			get
			{
				return m_teamConfig;
			}
		}

		public Action<TeamConfig> OnTeamClicked
		{
			get
			{
				return m_onTeamClicked;
			}
			set
			{
				m_onTeamClicked = value;
			}
		}
	}
}
