/*
 * Base ScriptableObject for factories: it holds configs picked by index and virtual load and
 * config-change hooks that return null or do nothing unless overridden. Its static helpers apply
 * per-slot mesh, material, transform and sprite settings onto parallel arrays of renderers or
 * images. These helpers pair config i with target i, so the target array must be at least as long
 * as the config array. Meshes, materials and sprites are fetched by id from the given pack
 * containers.
 */
using System;
using UnityCustom.StructUtils;
using UnityEngine;
using UnityEngine.UI;

namespace UnityCustom.ResourcesManagement.Factories
{
    public abstract class IResourceFactory : ScriptableObject
    {
        #region attributes

        /// <summary>
        /// Two-element buffer for the two-material case, created lazily on first use and then
        /// reused by later calls instead of allocating a new array.
        /// </summary>
        public static Material[] s_dualMaterialsArray;
        public static Material[] s_monoMaterialArray;

        [Header("Configs")]
        [SerializeField]
        protected IFactoryConfig[] m_configs;

        #endregion

        #region methods

        private void OnDestroy()
        {
            OnDestroyCommon();
        }

        /// <summary>
        /// Clears the config references and nulls the array; later GetConfigsCnt or
        /// GetFactoryConfigByIdx calls then throw.
        /// </summary>
        protected void OnDestroyCommon()
        {
            if (m_configs != null)
            {
                Array.Clear(m_configs, 0, m_configs.Length);
                m_configs = null;
            }
        }


        /// <summary>
        /// Returns null by default; subclasses override it to produce an instance for the config at
        /// configIdx.
        /// </summary>
        public virtual UnityEngine.Object LoadPrefabInstance(int configIdx = 0)
        {
            return null;
        }

        public virtual void LoadPrefabInstanceAsync(int configIdx = 0)
        {
        }

        public virtual void ChangeConfig(UnityEngine.Object prefabInstance, int configIdx)
        {
        }

#region getters

        /// <summary>
        /// configIdx must be within 0..GetConfigsCnt()-1.
        /// </summary>
        public IFactoryConfig GetFactoryConfigByIdx(int configIdx)
        {
            return m_configs[configIdx];
        }

        public int GetConfigsCnt()
        {
            return m_configs.Length;
        }

#endregion


#region static helpers

        /// <summary>
        /// Walks the slots from last to first, and slot i of meshConfigs drives renderersInfo[i]. A
        /// disabled slot turns its renderer off, if present, and skips every other change. An
        /// enabled slot does not set renderer.enabled back to true here, unlike the
        /// TintedSpriteConfig sprite overload.
        /// </summary>
        public static void SetRenderers(BaseMeshConfig[] meshConfigs, RendererInfo[] renderersInfo, ResourcePackContainer meshPackContainer, ResourcePackContainer materialsPackContainer)
        {
            for (int i = meshConfigs.Length - 1; i > -1; --i)
            {
                BaseMeshConfig meshConfig = meshConfigs[i];

                if (!meshConfig.m_enableRenderer)
                {
                    if (renderersInfo[i].m_renderer != null)
                    {
                        renderersInfo[i].m_renderer.enabled = false;
                    }

                    continue;
                }

                // A mesh filter, when present, receives the mesh looked up by m_meshId in the mesh
                // pack as its sharedMesh.
                if (meshConfig.m_changeMesh)
                {
                    if (renderersInfo[i].m_meshFilter != null)
                    {
                        renderersInfo[i].m_meshFilter.sharedMesh = meshPackContainer.GetResource<Mesh>(meshConfig.m_meshId);
                    }
                    else if (renderersInfo[i].m_renderer != null)
                    {
                        SkinnedMeshRenderer skinnedMeshRenderer = renderersInfo[i].m_renderer as SkinnedMeshRenderer;

                        if (skinnedMeshRenderer != null)
                        {
                        }
                    }
                }

                // Material changes need a renderer. Exactly one id sets sharedMaterial, exactly
                // two fill the shared buffer and assign sharedMaterials, and any other count
                // leaves materials unchanged. For example, ids {4, 7} put material 4 in buffer[0]
                // and material 7 in buffer[1].
                if (meshConfig.m_changeMaterials && renderersInfo[i].m_renderer != null)
                {
                    if (meshConfig.m_materialsIds.Length == 1)
                    {
                        renderersInfo[i].m_renderer.sharedMaterial = materialsPackContainer.GetResource<Material>(meshConfig.m_materialsIds[0]);
                    }
                    else
                    {
                        int materialsCnt = meshConfig.m_materialsIds.Length;

                        switch (materialsCnt)
                        {
                            case 2:

                                if (s_dualMaterialsArray == null)
                                {
                                    s_dualMaterialsArray = new Material[2];
                                }

                                for (int j = 0; j < materialsCnt; ++j)
                                {
                                    s_dualMaterialsArray[j] = materialsPackContainer.GetResource<Material>(meshConfig.m_materialsIds[j]);
                                }

                                renderersInfo[i].m_renderer.sharedMaterials = s_dualMaterialsArray;

                                break;
                            default:

                                break;
                        }
                    }
                }

                // Position and rotation are set in local space, and each needs a non-null
                // renderer.
                if (meshConfig.m_changePosition && renderersInfo[i].m_renderer != null)
                {
                    renderersInfo[i].m_renderer.transform.localPosition = meshConfig.m_position;
                }

                if (meshConfig.m_changeRotation && renderersInfo[i].m_renderer != null)
                {
                    renderersInfo[i].m_renderer.transform.localEulerAngles = meshConfig.m_rotation;
                }
            }
        }

        /// <summary>
        /// Unlike the other overloads, this one sets enabled both ways, so re-enabling a config
        /// shows its image again. Sprite, tint, position and rotation are then applied only where
        /// their flags are set, and every images[i] must be non-null.
        /// </summary>
        public static void SetSprites(TintedSpriteConfig[] spriteConfigs, Image[] images, ResourcePackContainer spritePackContainer)
        {
            for (int i = spriteConfigs.Length - 1; i > -1; --i)
            {
                TintedSpriteConfig spriteConfig = spriteConfigs[i];

                if (!spriteConfig.m_enableRenderer)
                {
                    images[i].enabled = false;
                }
                else
                {
                    images[i].enabled = true;
                }

                if (spriteConfig.m_changeSprite)
                {
                    images[i].sprite = spritePackContainer.GetResource<Sprite>(spriteConfig.m_spriteId);
                }

                if (spriteConfig.m_changeTint)
                {
                    images[i].color = spriteConfig.m_tint;
                }

                if (spriteConfig.m_changePosition)
                {
                    images[i].transform.localPosition = spriteConfig.m_position;
                }

                if (spriteConfig.m_changeRotation)
                {
                    images[i].transform.localEulerAngles = spriteConfig.m_rotation;
                }
            }
        }

        /// <summary>
        /// Disables images but never enables them. images[i] may be null only when no sprite,
        /// position or rotation change is flagged for slot i.
        /// </summary>
        public static void SetSprites(BaseSpriteConfig[] spriteConfigs, Image[] images, ResourcePackContainer spritePackContainer)
        {
            for (int i = spriteConfigs.Length - 1; i > -1; --i)
            {
                BaseSpriteConfig spriteConfig = spriteConfigs[i];

                if (!spriteConfig.m_enableRenderer && images[i] != null)
                {
                    images[i].enabled = false;
                }

                if (spriteConfig.m_changeSprite)
                {
                    images[i].sprite = spritePackContainer.GetResource<Sprite>(spriteConfig.m_spriteId);
                }

                if (spriteConfig.m_changePosition)
                {
                    images[i].transform.localPosition = spriteConfig.m_position;
                }

                if (spriteConfig.m_changeRotation)
                {
                    images[i].transform.localEulerAngles = spriteConfig.m_rotation;
                }
            }
        }

        /// <summary>
        /// Leaves enabled state and transform alone; only sprite and tint are applied, each behind
        /// its own flag.
        /// </summary>
        public static void SetSprites(ImmobileSpriteConfig[] spriteConfigs, Image[] images, ResourcePackContainer spritePackContainer)
        {
            for (int i = spriteConfigs.Length - 1; i > -1; --i)
            {
                ImmobileSpriteConfig spriteConfig = spriteConfigs[i];

                if (spriteConfig.m_changeSprite)
                {
                    images[i].sprite = spritePackContainer.GetResource<Sprite>(spriteConfig.m_spriteId);
                }

                if (spriteConfig.m_changeTint)
                {
                    images[i].color = spriteConfig.m_tint;
                }
            }
        }

#endregion

        #endregion

    }
}
