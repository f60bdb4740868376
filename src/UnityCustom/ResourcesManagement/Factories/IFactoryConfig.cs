/*
 * Empty abstract ScriptableObject base that BaseFactoryConfig and ParticleSystemConfig derive
 * from.
 */
using UnityEngine;

namespace UnityCustom.ResourcesManagement.Factories
{
    public abstract class IFactoryConfig : ScriptableObject
    {
    }
}
