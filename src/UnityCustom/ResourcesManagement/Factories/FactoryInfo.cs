using System;

namespace UnityCustom.ResourcesManagement.Factories
{
    /// <summary>
    /// A factory of a factory center, with the id it is called by.
    /// </summary>
    [Serializable]
    public struct FactoryInfo
    {
        public int factoryID;
        public IResourceFactory factory;
    }
}
