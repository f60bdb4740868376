/*
 * Holds a settings id and an array of characteristic modifiers. The * operator scales every
 * modifier by a factor and returns the scaled copy.
 */
using UnityEngine;
using System;

using LanvaNix.GameConfiguration;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Result;
using LanvaNix.Growth;
using LanvaNix.Database;
using LanvaNix.Gameplay.GameActions;
using LanvaNix.Utils.Debug;
using LanvaNix;
using UnityCustom.Logging;

namespace LanvaNix.Gameplay.Characters.Characteristics
{
    [Serializable]
    public class CharacterCharacteristicsModifiersSettings
	{
		[SerializeField]
		private int m_settingsId;
		public int SettingsId
		{
			get
			{
				return m_settingsId;
			}
		}
		[SerializeField]
		private float[] m_modifiers;
		public float[] Modifiers
		{
			get
			{
				return m_modifiers;
			}
		}

		public static CharacterCharacteristicsModifiersSettings operator *(CharacterCharacteristicsModifiersSettings settings, float multiplier)
		{
            // A multiplier of exactly 1 returns the same instance, not a copy. Writing into its
            // Modifiers array afterwards changes the source settings as well.
            if (multiplier == 1f)
            {
                return settings;
            }

            // For any other factor, the array is copied before scaling, so the source stays
            // unchanged. For example, modifiers {2, 0.5} times 1.5 give {3, 0.75}.
            CharacterCharacteristicsModifiersSettings modifiedSettings = new CharacterCharacteristicsModifiersSettings();
            int arrayLength = settings.m_modifiers.Length;
            modifiedSettings.m_modifiers = new float[arrayLength];
            Array.Copy(settings.m_modifiers, modifiedSettings.m_modifiers, arrayLength);

            for (int i=0; i< arrayLength; i++)
            {
                modifiedSettings.m_modifiers[i] *= multiplier;
            }

			return modifiedSettings;
		}

	}
}
