/*
 * Initialises the field's breakable-parts manager with the field when one is assigned; without a
 * manager, Init does nothing.
 */
using UnityEngine;

namespace LanvaNix.Gameplay.GameFields
{
    public class GameFieldPhysics : MonoBehaviour
    {
        [SerializeField] private GameFieldBreakablePartsManager m_breakablePartsManager;

        public void Init(GameField gameField)
        {
            if (m_breakablePartsManager != null)
            {
                m_breakablePartsManager.Init(gameField);
            }
        }
    }
}
