/*
 * Game field factory asset that declares no members, so everything it does comes from the base
 * resource factory.
 */
using UnityCustom.ResourcesManagement.Factories;
using UnityEngine;

namespace LanvaNix.ResourcesManagement.GameFields
{
    [CreateAssetMenu(fileName = "gameFieldFactory", menuName = "LanvaNix/Resources/Game Field/Game Field Factory")]
    public class GameFieldFactory : IResourceFactory
    {

    }
}
