using UnityEngine;

using UnityCustom.Singleton;
using UnityCustom.MetaGame.GameStores;
using UnityCustom.GameNavigation;

namespace UnityCustom.MetaGame.GameRatings
{
    /// <summary>
    /// Base pour les ressources de notation du jeu
    /// </summary>
    [CreateAssetMenu(fileName = "ratingsSettings", menuName = "UnityCustom/Meta Game/Ratings Settings")]
    public class RatingsSettings : ScriptableObject 
    {
        /// <summary>
        /// Settings des differents jeux store
        /// </summary>
        [SerializeField]
        private GameStoresSettings m_gameStoreSettings;




        /// <summary>
        /// Can be null if not assigned in the asset; callers must check it.
        /// </summary>
        public GameStoresSettings GameStoreSettings
        {
            get { return m_gameStoreSettings; }
        }
    }
}
