/*
 * Shows a character's stamina as a row of segments. Segment i takes the color that ColorIntervals
 * gives for the displayed stamina when i is below that value, and m_inactiveColor otherwise. The
 * displayed value is stamina rounded up, cached in m_lastStaminaDisplayed so UpdateStamina
 * repaints only when it changes. ChangeDisplayedStamina needs m_colorIntervals to be set, which
 * Init does before its first repaint.
 */
using HockeyJam.Gameplay.Characters.CharacterCharacteristics;
using LanvaNix.DatabaseManagement;
using LanvaNix.Gameplay.Characters;
using LanvaNix.UI.Common.CharacterDataUI;
using System.Text;
using UnityCustom;
using UnityCustom.Core.Colors;
using UnityEngine;
using UnityEngine.UI;

namespace HockeyJam.UI.Common.CharacterDataUI
{
	public class HJStaminaBar : IStaminaBar
	{
		#region Attributes

		#region Editor Interface

		[Header( "UI" ), SerializeField]
		private Text m_playerName = null;

		[SerializeField]
		private Color m_inactiveColor;

		[SerializeField]
		private Graphic[] m_barParts = null;

		#endregion

		#region Other

		[System.NonSerialized]
		private int m_lastStaminaDisplayed = 0;
		[System.NonSerialized]
		private ColorIntervals m_colorIntervals = null;

		#endregion

		#endregion
		#region Public

		public override void Init( Character character )
		{
			base.Init( character );

			m_lastStaminaDisplayed = GetCurrentStamina();

			CharacterRuntimeData characterRuntimeData = character.CharacterRuntimeData;
			// Requires the character's stamina computer to be an HJCharacterStaminaComputer.
			m_colorIntervals = ( characterRuntimeData.StaminaComputer as HJCharacterStaminaComputer ).StaminaColorIntervals;

			if ( m_playerName != null )
			{
				// The pooled builder is released right after the name is read from it.
				StringBuilder fullNameSB = StringBuilderPool.GetStringBuilder();
				m_playerName.text = characterRuntimeData.GetShortFullName( fullNameSB );
				StringBuilderPool.ReleaseStringBuilder( fullNameSB );
			}

			ChangeDisplayedStamina();
		}

		public override void UpdateStamina()
		{
			int currentStamina = GetCurrentStamina();
			if ( currentStamina != m_lastStaminaDisplayed )
			{
				m_lastStaminaDisplayed = currentStamina;
				ChangeDisplayedStamina();
			}
		}

		public override void UpdateStaminaBar( float stamina )
		{
			// Displays a given value instead of the character's own; e.g. 2.3 rounds up to 3
			// segments.
			m_lastStaminaDisplayed = Mathf.CeilToInt( stamina );
			ChangeDisplayedStamina();
		}

		#endregion
		#region Private

		private int GetCurrentStamina()
		{
			return Mathf.CeilToInt( m_linkedCharacter.CharacteristicsManager.CurrentStamina );
		}

		private void ChangeDisplayedStamina()
		{
			int barCnt = m_barParts.Length;
			Color staminaColor = m_colorIntervals.GetColor( m_lastStaminaDisplayed );
			for ( int barIdx = 0; barIdx < barCnt; ++barIdx )
			{
				// E.g. 5 segments and stamina 3: segments 0 to 2 take staminaColor, segments 3 and
				// 4 the inactive color.
				if ( m_lastStaminaDisplayed <= barIdx )
				{
					m_barParts[barIdx].color = m_inactiveColor;
				}
				else
				{
					m_barParts[barIdx].color = staminaColor;
				}
			}
		}

		#region Properties

		public ColorIntervals ColorIntervals
		{
			get
			{
				return m_colorIntervals;
			}
			set
			{
				m_colorIntervals = value;
			}
		}

		#endregion

		#endregion
	}
}
