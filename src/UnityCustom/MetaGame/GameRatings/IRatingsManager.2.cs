using UnityEngine;
using UnityCustom.CustomUI;
using UnityCustom.Singleton;
using UnityCustom.MetaGame.GameStores;

namespace UnityCustom.MetaGame.GameRatings
{
    /// <summary>
    /// Manager de notation du jeu, diverses conditions peuvent engendre l'affichage d'un canvas
    /// ou toute autre ui et ensuite la redirection vers le store associe
    /// </summary>
    public abstract class IRatingsManager : Singleton<IRatingsManager>
    {
        /// <summary>
        /// Params lies au systeme de notation
        /// </summary>
        [SerializeField]
        protected RatingsSettings m_ratingsSettings;

        /// <summary>
        /// Check les conditions pour le lancement de la notation
        /// 
        /// On peut prevoir que les conditions soient differentes pour une premiere
        /// notation suivant l'utilisateur ou suivant d'autres donnees
        /// </summary>
        /// <returns></returns>
        public abstract bool MustDisplayRatingsCanvas();


        /// <summary>
        /// Affiche le canvas de notation du jeu
        /// </summary>
        /// <returns></returns>
        public abstract bool DisplayRatingsCanvas();

        /// <summary>
        /// Ouvre la page du jeu sur le store lie aux parametres
        /// </summary>
        public abstract void OnGameRated();

        /// <summary>
        /// Ferme le canvas de rating
        /// </summary>
        public abstract void OnRatingsRefused();

        /// <summary>
        /// The canvas is only shown when the display conditions pass; otherwise it returns false
        /// without showing anything.
        /// </summary>
        public bool TryDisplayRatingsPopup()
        {
            if(MustDisplayRatingsCanvas())
            {
                return DisplayRatingsCanvas();
            }
            return false;
        }
    }
}
