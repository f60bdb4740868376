/*
 * Lists the characteristics that make up a character and, for each one, the player types it is
 * displayed for and the player types whose average it feeds. Init must run before any lookup by
 * ID: it numbers each entry by its array position and maps characteristic IDs to those positions,
 * which GetCharacteristicValue and CharacIdxById rely on. Values arrays passed in are read by the
 * same positions, so their order must match m_characteristicsSettings. The Idx fields expose one
 * fixed position per named characteristic for callers to index by.
 */
using System;
using System.Collections.Generic;
using LanvaNix.DatabaseManagement;
using LanvaNix.GameConfiguration;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Characters.Characteristics;
using UnityEngine;
using UnityEngine.Serialization;
using Character = LanvaNix.Gameplay.Characters.Character;

namespace LanvaNix.Gameplay.Settings
{
	/// <summary>
	/// CharacterCharacteristicsSettings.cs
	/// Defines the static read only settings for the characteristics : names, average, icons, positive or negative, etc. It's the different
	/// characteristics that compose the character.
	/// It should also handle indexes for an easier access from child classes.
	/// </summary>
	[CreateAssetMenu(fileName = "characteristicsSettings",menuName = "LanvaNix/Gameplay/Settings/Characteristics settings")]
	public class CharacterCharacteristicsSettings : ScriptableObject
	{
		/// <summary>
		/// Player type lists are matched by exact value; an empty list means the characteristic is
		/// never displayed, or never averaged, for any type.
		/// </summary>
		[Serializable]
		public class CharacteristicSettings
		{
			[SerializeField]
			private BaseCharacterCharacteristic m_characteristic;
			[SerializeField, FormerlySerializedAs("m_playerTypes")]
			private int[] m_displayedForTypes;
			[SerializeField]
			private int[] m_usedToComputeAverageForTypes;
			
			/// <summary>
			/// Not serialized, so it stays 0 until Init fills it with this entry's position in the
			/// container.
			/// </summary>
			[NonSerialized]
			private int m_characteristicIdx; //A local index in the char charac settings container

			public BaseCharacterCharacteristic Characteristic
			{ get { return m_characteristic; } }

			public int CharacteristicIdx
			{
				get { return m_characteristicIdx; }
				set { m_characteristicIdx = value; }
			}

			/// <summary>
			/// Returns true if the charac is displayed for the given player type, false otherwise.
			/// </summary>
			public bool IsCharacteristicDisplayed(int playerType)
			{
				for (int i = m_displayedForTypes.Length - 1; i > -1; i--)
				{
					if (m_displayedForTypes[i] == playerType)
					{
						return true;
					}
				}
				
				return false;
			}
			
			/// <summary>
			/// Returns true if the charac is used for average computing for the given player type, false otherwise.
			/// </summary>
			public bool IsCharacteristicUsedForAverage(int playerType)
			{
				for (int i = m_usedToComputeAverageForTypes.Length - 1; i > -1; i--)
				{
					if (m_usedToComputeAverageForTypes[i] == playerType)
					{
						return true;
					}
				}
				
				return false;
			}
		}
		/// <summary>
		/// Signature for a getter that picks one characteristic value out of a values container.
		/// </summary>
		public delegate CharacterCharacteristicsValues.CharacteristicValue GetCharacteristicValueDelegate(CharacterCharacteristicsValues characteristicsValues);

		[HeaderAttribute("Characteristics settings")]
		[SerializeField]
		private CharacteristicSettings[] m_characteristicsSettings;
		[SerializeField]
		private CharacterCharacteristicsValues m_defaultValues;

		/// <summary>
		/// Plain integers exposed unchanged through the matching properties; nothing here checks
		/// them against the length of m_characteristicsSettings. Once the asset is saved, its
		/// serialized values apply instead of these defaults.
		/// </summary>
		[HeaderAttribute("Characteristics meaning", order = 0)]
		[HeaderAttribute("Field Player", order = 1)]
		[SerializeField]
		private int m_faceOffIdx = 0;
		[SerializeField]
		private int m_shootPowerIdx = 1;
		[SerializeField]
		private int m_shootAccuracyIdx = 2;
		[SerializeField]
		private int m_passingIdx = 3;
		[SerializeField]
		private int m_interceptionIdx = 4;
		[SerializeField]
		private int m_chargeIdx = 5;
		[SerializeField]
		private int m_chargeResistanceIdx = 6;
		[SerializeField]
		private int m_movingIdx = 7;
		[SerializeField]
		[HeaderAttribute("Goal Keeper")]
		private int m_goalReflexesIdx = 8;
		[SerializeField]
		private int m_goalBallControlIdx = 9;
		[SerializeField]
		private int m_goalGrabbingIdx = 10;

		/// <summary>
		/// Left null until Init builds it; maps a characteristic ID to its position in
		/// m_characteristicsSettings.
		/// </summary>
		[NonSerialized]
		private Dictionary<int, int> m_characIdxById;

		/// <summary>
		/// Only the first call builds the dictionary, so changes made to the settings array after
		/// that are not picked up.
		/// </summary>
		public void Init()
		{
			if (m_characIdxById == null)
			{
				CreateCharacteristicIdxDictionnary();
			}
		}
		
		/// <summary>
		/// Create the charac idx dictionnary : Associate a charac ID with a local idx.
		/// </summary>
		private void CreateCharacteristicIdxDictionnary()
		{
			int charCnt = m_characteristicsSettings.Length;
			m_characIdxById = new Dictionary<int, int>(charCnt);
			for (int i = 0; i < charCnt; i++)
			{
				CharacteristicSettings charSettings = m_characteristicsSettings[i];
				charSettings.CharacteristicIdx = i;
				// Dictionary.Add throws on a repeated characteristic ID, so every entry must carry
				// a distinct ID.
				m_characIdxById.Add(charSettings.Characteristic.CharacteristicId, i);
			}
		}

		/// <summary>
		/// Returns true if the given characteristic (Id) should be displayed for a given character, considering its player type.
		/// This can be, for instance, one for field players and one for goal keepers.
		/// </summary>
		public bool DisplayCharacteristic(int characteristicId, int playerType)
		{
			// Scans from the end, so if two entries share an ID the later one decides; an unknown
			// ID returns false rather than throwing.
			for (int i = m_characteristicsSettings.Length - 1; i > -1; i--)
			{
				if (m_characteristicsSettings[i].Characteristic.CharacteristicId == characteristicId)
				{
					return m_characteristicsSettings[i].IsCharacteristicDisplayed(playerType);
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true if the given characteristic (Id) should be used to compute the character's average, considering its player type.
		/// </summary>
		public bool IsUsedToComputeAverage(int characteristicId, int playerType)
		{
			for (int i = m_characteristicsSettings.Length - 1; i > -1; i--)
			{
				if (m_characteristicsSettings[i].Characteristic.CharacteristicId == characteristicId)
				{
					return m_characteristicsSettings[i].IsCharacteristicUsedForAverage(playerType);
				}
			}
			return false;
		}

		public float GetAverageForType(float[] characteristicsValues, int playerType)
		{
			int charCnt = m_characteristicsSettings.Length;
			// Values are read by position, so an array of any other length cannot be aligned and
			// yields 0.
			if (characteristicsValues.Length != charCnt)
			{
				return 0;
			}
			
			float avg = 0;
			int averageElementCnt = 0;
			// Example: values [60, 80, 70], where only entries 0 and 2 are used for this type, sum
			// to 130 over 2 entries, giving 65.
			for (int i = 0; i < charCnt; i++)
			{
				if (m_characteristicsSettings[i].IsCharacteristicUsedForAverage(playerType))
				{
					avg += characteristicsValues[i];
					averageElementCnt++;
				}
			}

			return averageElementCnt > 0 ? avg / averageElementCnt : 0;
		}

		public CharacterCharacteristicsValues.CharacteristicValue GetCharacteristicValue(int characteristicId, CharacterCharacteristicsValues characteristicsValues)
		{
			// Requires Init; the dictionary indexer throws KeyNotFoundException for an ID that is
			// not in the settings.
			return characteristicsValues.CharacteristicValues[m_characIdxById[characteristicId]];
		}

		public Dictionary<int, int> CharacIdxById
		{ get { return m_characIdxById; } }

		public int FaceOffIdx
		{ get { return m_faceOffIdx; } }

		public int ShootPowerIdx
		{ get { return m_shootPowerIdx; } }

		public int ShootAccuracyIdx
		{ get { return m_shootAccuracyIdx; } }

		public int PassingIdx
		{ get { return m_passingIdx; } }

		public int InterceptionIdx
		{ get { return m_interceptionIdx; } }

		public int ChargeIdx
		{ get { return m_chargeIdx; } }

		public int ChargeResistanceIdx
		{ get { return m_chargeResistanceIdx; } }

		public int MovingIdx
		{ get { return m_movingIdx; } }

		public int GoalReflexesIdx
		{ get { return m_goalReflexesIdx; } }

		public int GoalBallControlIdx
		{ get { return m_goalBallControlIdx; } }

		public int GoalGrabbingIdx
		{ get { return m_goalGrabbingIdx; } }
	}
}
