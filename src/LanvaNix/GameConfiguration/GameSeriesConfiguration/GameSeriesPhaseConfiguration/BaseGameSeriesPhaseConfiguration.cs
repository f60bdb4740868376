/*
 * Asset describing one phase of a game series. It names the generator that builds the phase's
 * matches and references the match settings, reward settings and characteristic modifiers for that
 * phase. Subclasses add phase-specific values, such as the championship's matches per pair, that
 * their generator reads back.
 */
using LanvaNix.GameConfiguration.GameSeriesConfiguration.GameSeriesGeneration;
using LanvaNix.Gameplay.Characters.Characteristics;
using LanvaNix.Gameplay.Settings;
using LanvaNix.GameManagement.GameModes.GameModesSettings.RewardsSettings;
using UnityEngine;

namespace LanvaNix.GameConfiguration.GameSeriesConfiguration.GameSeriesPhaseConfiguration
{
    [CreateAssetMenu(fileName = "basePhaseConfiguration", menuName = "LanvaNix/Game Configuration/Game series configuration/Game Series Phase Configuration/Base Phase Configuration")]
    public class BaseGameSeriesPhaseConfiguration : ScriptableObject
    {
        [Header("Generator")]
        [SerializeField]
        private IGameSeriesGenerator m_generator = null;

        [SerializeField, Header("Game match config")]
        private GameMatchSettings m_gameMatchSettings = null;

        /// <summary>
        /// Protected, unlike the other fields, so subclasses can reach the reward settings
        /// directly.
        /// </summary>
        [SerializeField, Header("Rewards")]
        protected IGameModeRewardSettings m_rewardsSettings = null;

        [Header("Characteristics modifier")]
        [SerializeField]
        private CharacterCharacteristicsModifiersContainer m_characteristicModifiers = null;

        public IGameSeriesGenerator Generator { get { return m_generator; } }
        public GameMatchSettings GameMatchSettings { get { return m_gameMatchSettings; } }

        public IGameModeRewardSettings RewardsSettings { get { return m_rewardsSettings; } }
        public CharacterCharacteristicsModifiersContainer CharacteristicModifiers { get { return m_characteristicModifiers; } }
    }
}
