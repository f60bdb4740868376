/*
 * Asset pointing the ratings logic at the store settings that hold the game's store page links.
 */
using UnityCustom.MetaGame.GameStores;
using UnityEngine;

namespace UnityCustom.MetaGame.GameRatings
{
    [CreateAssetMenu(fileName = "ratingsSettings", menuName = "UnityCustom/Meta Game/Ratings Settings")]
    public class RatingsSettings : ScriptableObject
    {
		//Class variables
		[SerializeField]
		private GameStoresSettings m_gameStoreSettings;

		//Gets/Sets
		public GameStoresSettings GameStoreSettings
        {
			get { return m_gameStoreSettings; }
        }
    }
}
