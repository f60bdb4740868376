/*
 * Adds no members of its own; CreateAssetMenu lets game field factory configs be created as assets
 * from the editor menu.
 */
using UnityEngine;
using UnityCustom;
using UnityCustom.ResourcesManagement.Factories;

namespace LanvaNix.ResourcesManagement.GameFields
{
    [CreateAssetMenu(fileName = "gameFieldFactoryConfig", menuName = "LanvaNix/Resources/Game Field/Game Field Factory Config")]
    public class GameFieldFactoryConfig : 
        IFactoryConfig
    {
    }
}
