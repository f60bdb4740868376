/*
 * Declares an empty config type deriving from IFactoryConfig that can be created as an asset from
 * the editor menu.
 */
using UnityEngine;

using UnityCustom.ResourcesManagement.Factories;


namespace LanvaNix.ResourcesManagement.GameFields
{
    [CreateAssetMenu(fileName = "gameFieldFactoryConfig", menuName = "LanvaNix/Resources/Game Field/Game Field Factory Config")]
    public class GameFieldFactoryConfig : IFactoryConfig
    {
    }
}
