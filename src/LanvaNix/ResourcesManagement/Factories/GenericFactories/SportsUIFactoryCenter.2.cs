/*
 * Serves sprites for sports UI panels from the inherited sprite pack container. Team logos are
 * fetched by id directly, while player portraits fall back to a fixed sprite id when the requested
 * one is absent.
 */
using UnityCustom.ResourcesManagement.Factories.GenericFactories;
using UnityEngine;

namespace LanvaNix.ResourcesManagement.Factories.GenericFactories
{
    [CreateAssetMenu(fileName = "PanelFactoryCenter", menuName = "LanvaNix/Resources/Factories/Generic Factories/UI/PanelFactoryCenter")]
    public class SportsUIFactoryCenter :
        UIPanelsFactoryCenter
    {
        #region Public methods

        public Sprite GetTeamLogo(int spriteId)
        {
            return m_uiSpritesPackContainer.GetResource<Sprite>(spriteId);
        }

        public Sprite GetPlayerPortrait(int spriteId)
        {
            // Membership is checked first so that a missing portrait yields the fallback sprite
            // instead of looking up an id the container does not hold.
            if(!m_uiSpritesPackContainer.IsResourceInPackContainer(spriteId))
            {
                //Try sending 'deafult' image
                return m_uiSpritesPackContainer.GetResource<Sprite>(10200);
            }

            return m_uiSpritesPackContainer.GetResource<Sprite>(spriteId);
        }
        #endregion
    }
}
