/*
 * Holds one set of characteristic modifier values, linked to a character config through its
 * settings ID, and scales them with the * operator. Each entry in the modifiers array matches a
 * characteristic by position, and scaling multiplies every entry by the same factor, so that
 * alignment is kept.
 */
using System;
using LanvaNix.GameConfiguration;
using UnityEngine;

namespace LanvaNix.Gameplay.Characters.Characteristics
{
	/// <summary>
	/// CharacterCharacteristicsModifiersSettings.cs
	/// Defines a settings for a character's characteristic modifier. 
	/// A modifier represents a power that add points to several characteristics at a time, 
	/// for a given time.
	/// This modifiers depends on character's favorite stuff (ball or boots) and positive or 
	/// negative passive effects (from items) or activable skills.
	/// </summary>
	[Serializable]
	public class CharacterCharacteristicsModifiersSettings
	{
		[SerializeField]
		private int m_settingsId; //The settings ID used to link this settings with the character config
		[SerializeField]
		private float[] m_modifiers; //The modifier value according to its order in the settings container
		
		public int SettingsId
		{ get { return m_settingsId; } }

		public float[] Modifiers
		{ get { return m_modifiers; } }


		/// <summary>
		/// Multiplying by 1 returns the very same instance, so callers must not change its array
		/// expecting a private copy. Any other factor yields a new instance whose array is a scaled
		/// copy: [2, 4] * 1.5 gives [3, 6] and leaves the source untouched.
		/// </summary>
		public static CharacterCharacteristicsModifiersSettings operator *(CharacterCharacteristicsModifiersSettings settings, float multiplier)
		{
			//Shortcut: if the multiplier is 1, no need to compute the new modifier
			if (multiplier == 1)
			{
				return settings;
			}

			//Copy the object first
			CharacterCharacteristicsModifiersSettings newSettings = new CharacterCharacteristicsModifiersSettings();
			int charSettingsCnt = settings.m_modifiers.Length;
			newSettings.m_modifiers = new float[charSettingsCnt];
			Array.Copy(settings.m_modifiers, newSettings.m_modifiers, charSettingsCnt);
			for (int i = 0; i < charSettingsCnt; i++)
			{
				newSettings.m_modifiers[i] *= multiplier;
			}
			
			return newSettings;
		}
	}
}
