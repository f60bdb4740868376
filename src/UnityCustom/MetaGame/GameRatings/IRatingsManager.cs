/*
 * Abstract singleton for prompting a store rating. TryDisplayRatingsPopup shows the prompt only
 * when the subclass says it is due, and subclasses handle the player's answer through OnGameRated
 * and OnRatingsRefused.
 */
using UnityEngine;

namespace UnityCustom.MetaGame.GameRatings
{
    public abstract class IRatingsManager : Singleton<IRatingsManager>
    {
        [SerializeField]
        protected RatingsSettings m_ratingsSettings;

        public bool TryDisplayRatingsPopup()
        {
            if (MustDisplayRatingsCanvas())
            {
                return DisplayRatingsCanvas();
            }

            // Returns false both when the prompt is not due and when showing it fails.
            return false;
        }

        public abstract bool MustDisplayRatingsCanvas();

        public abstract bool DisplayRatingsCanvas();

        public abstract void OnGameRated();

        public abstract void OnRatingsRefused();
    }
}
