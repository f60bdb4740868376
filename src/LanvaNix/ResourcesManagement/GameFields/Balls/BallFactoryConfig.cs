/*
 * Ball config asset holding only the prefab id that BallFactory loads from the game field prefab
 * container when instantiating a ball.
 */
using UnityCustom.ResourcesManagement.Factories;
using UnityEngine;

namespace LanvaNix.ResourcesManagement.GameFields.Balls
{
    [CreateAssetMenu(fileName = "ballFactoryConfig", menuName = "LanvaNix/Resources/Game Field/Balls/Ball Factory Config")]
    public class BallFactoryConfig : IFactoryConfig
    {
        #region VARS
        [SerializeField, Header("General")]
        private int m_prefabId;
        #endregion

        #region ACCESSORS
        public int PrefabId
        {
            get { return m_prefabId; }
        }
        #endregion
    }
}
