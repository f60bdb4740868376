/*
 * Ball factory. GetBallInstance takes the config at the given position, instantiates its prefab
 * from the game field center's prefab container, and passes the new ball through the config step.
 * That step can also be applied later to an existing ball by index.
 */
using LanvaNix.Gameplay.GameFields;
using UnityCustom.ResourcesManagement.Factories;
using UnityEngine;

namespace LanvaNix.ResourcesManagement.GameFields.Balls
{
    [CreateAssetMenu(fileName = "ballFactory", menuName = "LanvaNix/Resources/Game Field/Balls/Ball Factory")]
    public class BallFactory : IResourceFactory
    {
        #region STATE
        public Ball GetBallInstance(int configId, GameFieldFactoryCenter factoryCenter)
        {
            BallFactoryConfig ballFactoryConfig = GetConfig(configId);

            GameObject ballPrefab = factoryCenter.GameFieldsPrefabsPackContainer.GetResource<GameObject>(ballFactoryConfig.PrefabId);
            GameObject ball = Instantiate(ballPrefab);
            Ball ballCompo = ball.GetComponent<Ball>();

            ChangeConfig(ballCompo, ballFactoryConfig, factoryCenter);

            return ballCompo;
        }
        #endregion

        #region CONFIGS
        /// <summary>
        /// Looks up the config by array position and applies it to an existing ball.
        /// </summary>
        public void ChangeConfig(Ball ball, int configIdx, GameFieldFactoryCenter factoryCenter)
        {
            ChangeConfig(ball, m_configs[configIdx] as BallFactoryConfig, factoryCenter);
        }

        private void ChangeConfig(Ball ball, BallFactoryConfig currentFactoryConfig, GameFieldFactoryCenter factoryCenter)
        {

        }
        #endregion

        #region GETTERS
        /// <summary>
        /// Indexes the config array directly, so configId is a position in m_configs, not a
        /// ConfigId key as in CharactersFactory. An entry that is not a BallFactoryConfig yields
        /// null.
        /// </summary>
        private BallFactoryConfig GetConfig(int configId)
        {
            return m_configs[configId] as BallFactoryConfig;
        }
        #endregion
    }
}
