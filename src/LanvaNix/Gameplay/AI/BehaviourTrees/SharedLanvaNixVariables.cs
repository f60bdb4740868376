/*
 * Wraps game types as Behavior Designer shared variables: goals, animation curves, the game
 * manager and characters. Behaviour tree tasks can then share these values through the tree's
 * variable system. Each wrapper adds an explicit cast that builds a new shared variable holding
 * the given value in mValue.
 */
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.GameFields;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    using BehaviorDesigner.Runtime;

    [System.Serializable]
    public class SharedGoal : SharedVariable<Goal>
    {
        public static explicit operator SharedGoal(Goal value)
        {
            return new SharedGoal { mValue = value };
        }
    };

    [System.Serializable]
    public class SharedAnimationCurve : SharedVariable<AnimationCurve>
    {
        public static explicit operator SharedAnimationCurve(AnimationCurve value)
        {
            return new SharedAnimationCurve { mValue = value };
        }
    };

    [System.Serializable]
    public class SharedGameManager : SharedVariable<GameManager>
    {
        public static explicit operator SharedGameManager(GameManager value)
        {
            return new SharedGameManager { mValue = value };
        }
    };

    [System.Serializable]
    public class SharedCharacter : SharedVariable<Character>
    {
        public static explicit operator SharedCharacter(Character value)
        {
            return new SharedCharacter { mValue = value };
        }
    };
};
