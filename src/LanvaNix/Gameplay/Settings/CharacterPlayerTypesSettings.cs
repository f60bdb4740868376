/*
 * Describes each player type by ID, with its goal keeper flag and its UI name and icon IDs, plus
 * the order in which types are shown. Types are looked up by ID through a search of the array. The
 * main offensive and defensive types are instead picked by array position and then turned into
 * their IDs.
 */
using System;
using LanvaNix.Gameplay.Characters;
using UnityCustom.Localization;
using UnityEngine;

namespace LanvaNix.Gameplay.Settings
{
	/// <summary>
	/// CharacterPlayerTypesSettings.cs
	/// Defines the static read only settings for the player types : field or goal keeper, etc. It's a global settings over the teams.
	/// </summary>
	[CreateAssetMenu(fileName = "playerTypesSettings", menuName = "LanvaNix/Gameplay/Settings/Player types Settings")]
	public class CharacterPlayerTypesSettings : ScriptableObject
	{
		[Serializable]
		public class PlayerTypeSettings
		{
			[SerializeField, HeaderAttribute("General")]
			private int m_playerTypeId;
			[SerializeField]
			private bool m_isGoalKeeper;

			[SerializeField, HeaderAttribute("UI"), StringID]
			private int m_shortNameId;
			[SerializeField]
			private int m_iconId;


			public int PlayerTypeId
			{ get { return m_playerTypeId; } }

			public int ShortNameId
			{ get { return m_shortNameId; } }

			public int IconId
			{ get { return m_iconId; } }
			
			public bool IsGoalKeeper
			{ get { return m_isGoalKeeper; } }
		}

		[SerializeField, HeaderAttribute("Player types Settings")]
		private PlayerTypeSettings[] m_typesSettings;

		[HeaderAttribute("Player display order")]
		[SerializeField]
		private int[] m_typesDisplayOrder;

		[SerializeField]
		private int m_goalKeeperTypeIdx = 2;

		[SerializeField]
		private int m_mainOffensiveTypeIdx = 1;

		[SerializeField]
		private int m_mainDefensiveTypeIdx = 0;

		public int[] TypesDisplayOrder
		{ get { return m_typesDisplayOrder; } }

		/// <summary>
		/// Searches from the end, so a repeated ID resolves to the later entry; an ID with no entry
		/// gives null.
		/// </summary>
		public PlayerTypeSettings GetPlayerTypeSettings(int typeId)
		{
			for (int i = m_typesSettings.Length - 1; i > -1; i--)
			{
				if (m_typesSettings[i].PlayerTypeId == typeId)
				{
					return m_typesSettings[i];
				}
			}

			return null;
		}

		/// <summary>
		/// The type must exist, since the lookup result is dereferenced directly.
		/// </summary>
		public bool IsGoalKeeper(int playerType)
		{
			return GetPlayerTypeSettings(playerType).IsGoalKeeper;
		}

		/// <summary>
		/// m_mainOffensiveTypeIdx is a position in m_typesSettings, not a type ID; with the default
		/// 1, this returns the ID of the second entry.
		/// </summary>
		public int GetMainOffensiveType()
		{
			return m_typesSettings[m_mainOffensiveTypeIdx].PlayerTypeId;
		}

		public int GetMainDefensiveType()
		{
			return m_typesSettings[m_mainDefensiveTypeIdx].PlayerTypeId;
		}
	}
}
