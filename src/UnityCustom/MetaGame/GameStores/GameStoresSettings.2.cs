using UnityEngine;
using System;

using UnityCustom.Utils;
using UnityCustom.Singleton;

namespace UnityCustom.MetaGame.GameStores
{
    /// <summary>
    /// Parametres pour les differents types de game store
    /// </summary>
    [CreateAssetMenu(fileName = "gameStoresSettings", menuName = "UnityCustom/Meta Game/Game Stores/Game Stores settings")]
    public class GameStoresSettings : ScriptableObject
    {
        [SerializeField]
        private GameStoreSettings[] m_gameStoresSettings;
        


        /// <summary>
        /// Par defaut on retourne les parametres du google play store
        /// </summary>
        /// <returns></returns>
        public GameStoreSettings GetGameStoreSettings()
        {
            // Always asks for the Google Play entry, whatever the running platform; the result is
            // null if that entry is not configured.
            return GetGameStoreSettings(GameStoresTypes.GOOGLE_PLAY_STORE);
        }

        private GameStoreSettings GetGameStoreSettings(GameStoresTypes storeType)
        {
            // If several entries share a store type, the one with the highest index wins because
            // the search runs backwards.
            for (int i = m_gameStoresSettings.Length - 1; i > -1; --i)
            {
                if (m_gameStoresSettings[i].GameStoreType == storeType)
                {
                    return m_gameStoresSettings[i];
                }
            }
            // Callers must handle null when no entry matches the store type.
            return null;
        }


        [Serializable]
        public class GameStoreSettings 
        {
            [SerializeField]
            private GameStoresTypes m_gameStoreType;

            /// <summary>
            /// Lien vers la page de notation du jeu sur le store dans les conditions de jeu
            /// </summary>
            [SerializeField]
            private string m_gamePageLink;

            /// <summary>
            /// Lien vers la page de notation du jeu sur le store dans l'editeur
            /// </summary>
            [SerializeField]
            private string m_editorPageLink;


            public GameStoresTypes GameStoreType
            {
                get { return m_gameStoreType; }
            }

            public string GamePageLink
            {
                get { return m_gamePageLink; }
            }

            public string EditorPageLink
            {
                get { return m_editorPageLink; }
            }
        }
    }
}
