/*
 * Filters collisions on breakable parts by layer and hands the ones that pass to overridable
 * hooks. Init stores the field and resets every listed part to unbroken. OnBreakablePartCollision
 * drops colliders whose layer is outside m_collisionsMask and calls OnPartCollision, which does
 * nothing in this class; BreakPart only hides and flags the part.
 */
using System;
using UnityEngine;

namespace LanvaNix.Gameplay.GameFields
{
	/// <summary>
	/// Class that manages the collisions with the breakable parts of a level.
	/// </summary>
    public class GameFieldBreakablePartsManager : MonoBehaviour
    {
    	[SerializeField,Header("Parts")] protected GameFieldBreakablePart[] m_breakableParts;

    	[SerializeField,Header("Collisions")] private LayerMask m_collisionsMask;

        [NonSerialized] protected GameField m_gameField;

#region PUBLIC_METHODS

        public virtual void Init(GameField gameField)
        {
            m_gameField = gameField;

            for(int i = m_breakableParts.Length - 1; i > -1; --i)
            {
                m_breakableParts[i].Init();
            }
        }

        /// <summary>
        /// Public entry point for collisions; the layer test uses the layer of the other collider's
        /// GameObject.
        /// </summary>
        public void OnBreakablePartCollision(Collision collision)
        {
            if(!UnityCustom.CustomUtils.PhysicsUtils.IsLayerInMask(collision.collider.gameObject.layer, m_collisionsMask))
            {
                return;
            }

            OnPartCollision(collision);
        }

#endregion

#region PROTECTED_METHODS

        /// <summary>
        /// Empty in this class, so without an override, collisions that pass the layer test have no
        /// effect.
        /// </summary>
        protected virtual void OnPartCollision(Collision collision)
        {
        }

		protected virtual void BreakPart(GameFieldBreakablePart part)
		{
			part.OnPartBroken();
		}

#endregion
    }
}
