/*
 * Shows the teams' big heads in the crowd. Each head slot gets its own copy of a shared material,
 * textured with a team-specific sprite, and its renderer and animator are switched on. Slots below
 * m_homeBigHeadsCnt belong to the home team and the remaining slots to the visitor. When
 * MustHideCrowd is set, Init returns before any head is shown.
 */
using HockeyJam.UI.Menu;
using LanvaNix;
using LanvaNix.Gameplay.GameFields;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.ResourcesManagement.Teams;
using UnityEngine;
using UnityEngine.Serialization;

namespace HockeyJam.Gameplay.GameFields
{
	/**
	 * Manages the game field rendering: crowd and big heads of the teams.
	 */
	public class HJGameFieldRendering : GameFieldRendering
	{
		#region Attributes

		#region Editor Interface

		[Header( "Big Heads" ), SerializeField]
		private int m_homeBigHeadsCnt = 3;

		[SerializeField]
		private Material m_bigHeadsMaterial;

		[SerializeField]
		private MeshRenderer[] m_meshRenderers;

		[SerializeField]
		private Animator[] m_bigHeadsAnimators;

		#endregion

		#endregion
		#region Public

		public override void Init( TeamConfig homeTeam, TeamConfig visitorTeam )
		{
			base.Init( homeTeam, visitorTeam );

			SportsUIFactoryCenter uiFactoryCenter = Singleton<ResourcesManager>.Instance.UiFactoryCenter;

			if ( MustHideCrowd == true )
				return;

			DiplayHeadsForTeam( homeTeam, 0, m_homeBigHeadsCnt, uiFactoryCenter );

			// Visitor heads fill the remaining slots, but only for a visitor taking part in the
			// championship; otherwise those slots are left untouched.
			if ( visitorTeam.IsInChampionship == true )
			{
				DiplayHeadsForTeam( visitorTeam, m_homeBigHeadsCnt, m_meshRenderers.Length - m_homeBigHeadsCnt, uiFactoryCenter );
			}
		}

		#endregion
		#region Private

		private void DiplayHeadsForTeam( TeamConfig team, int headsOffset, int headsCnt, SportsUIFactoryCenter uiFactoryCenter )
		{
			for ( int headIdx = headsOffset; headIdx < headsOffset + headsCnt; ++headIdx )
			{
				// The id uses the head's position within the team's own range, so each team's
				// heads start at 0.
				DisplayBigHead( headIdx, uiFactoryCenter, GetBigHeadId( team.TeamId, headIdx - headsOffset ) );
			}
		}

		private void DisplayBigHead( int headidx, SportsUIFactoryCenter uiFactoryCenter, int headTextureId )
		{
			// Each head gets its own copy so that setting mainTexture leaves the other heads
			// unchanged. m_bigHeadsAnimators is indexed like m_meshRenderers and must be at least
			// as long.
			Material bigHeadMaterial = Instantiate( m_bigHeadsMaterial );
			bigHeadMaterial.mainTexture = uiFactoryCenter.UiSpritesPackContainer.GetResource<Texture2D>( headTextureId );

			m_meshRenderers[headidx].material = bigHeadMaterial;
			m_meshRenderers[headidx].enabled = true;
			m_bigHeadsAnimators[headidx].enabled = true;
		}

		private int GetBigHeadId( int teamId, int headIdx )
		{
			// E.g. team 3, head 1: 10000 + 200 + 50 + 1 = 10251.
			return 10000 + 100 * ( teamId - 1 ) + 50 + headIdx;
		}

		protected override void HideCrowd()
		{
			base.HideCrowd();

			for ( int meshRendererIdx = m_meshRenderers.Length - 1; meshRendererIdx > -1; --meshRendererIdx )
			{
				m_meshRenderers[meshRendererIdx].enabled = false;
			}

			for ( int animatorIdx = m_bigHeadsAnimators.Length - 1; animatorIdx > -1; --animatorIdx )
			{
				m_bigHeadsAnimators[animatorIdx].enabled = false;
			}
		}

		#endregion
	}
}
