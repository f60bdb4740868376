/*
 * Base component for reacting to special match events: it is set up once through Init with the
 * game manager, then told about hat tricks, goal ends and period interludes.
 */
using UnityEngine;

namespace LanvaNix.Gameplay
{
    public abstract class IGameSpecialEventsManager : MonoBehaviour
    {
        public abstract void Init(GameManager gameManager);

        public abstract void OnHatTrickPerformed(Characters.Character scorer);
        public abstract void OnGoalScoredEnd();
        public abstract void OnGamePeriodInterludeStart();
        public abstract void OnGamePeriodInterludeEnd();
    }
}
