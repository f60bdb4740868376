/*
 * Asset wrapper that lets a single serialised GameSeriesData be created from the editor menu and
 * referenced by other assets.
 */
using UnityEngine;

namespace LanvaNix.GameConfiguration.GameSeriesConfiguration
{
    [CreateAssetMenu(fileName = "gameSeriesContainer", menuName = "LanvaNix/Game Configuration/Game series configuration/Game Series Container")]
    public class GameSeriesContainer : ScriptableObject
    {
        [Header("Series Data")]
        [SerializeField]
        private GameSeriesData m_gameSeriesData = null;

        public GameSeriesData GameSeriesData { get { return m_gameSeriesData; } }
    }
}
