/*
 * Adds team-logo and player-portrait sprite lookups to UIPanelsFactoryCenter, reading both from
 * the inherited UI sprites pack container. Portraits fall back to a fixed sprite id when the
 * requested one is absent, while logos have no fallback.
 */
using UnityEngine;

using UnityCustom.ResourcesManagement.Factories;
using UnityCustom.ResourcesManagement.Factories.GenericFactories;

namespace LanvaNix.ResourcesManagement.Factories.GenericFactories
{
    [CreateAssetMenu(fileName = "PanelFactoryCenter", menuName = "LanvaNix/Resources/Factories/Generic Factories/UI/PanelFactoryCenter")]
    public class SportsUIFactoryCenter : UIPanelsFactoryCenter
    {
        public Sprite GetTeamLogo(int spriteId)
        {
            return m_uiSpritesPackContainer.GetResource<Sprite>(spriteId);
        }

        public Sprite GetPlayerPortrait(int spriteId)
        {
            if (!m_uiSpritesPackContainer.IsResourceInPackContainer(spriteId))
            {
               // Any id not found in the container is replaced by the fixed id 10200, looked up in
               // the same container.
               return m_uiSpritesPackContainer.GetResource<Sprite>(10200);
            }
            return m_uiSpritesPackContainer.GetResource<Sprite>(spriteId);
        }

    }
}
