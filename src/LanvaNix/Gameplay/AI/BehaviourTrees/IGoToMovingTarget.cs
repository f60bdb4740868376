/*
 * Extends the go-to action base with one serialized anticipation time, 0.2 by default.
 */
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    public abstract class IGoToMovingTarget : IGoToAction
    {
        [Header("Anticipation")]
        public float m_anticipationTime = 0.2f;

        protected IGoToMovingTarget()
        {

        }
    }
};
