/*
 * Abstract manager type that adds no members to IBehaviourManager.
 */
namespace UnityCustom.BehaviourManagement
{
    public abstract class ICore : IBehaviourManager
    {
    }
}
