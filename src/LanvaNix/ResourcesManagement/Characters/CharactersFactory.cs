/*
 * Scriptable factory that builds and restyles characters from configs looked up by id. Init
 * indexes the serialized configs by ConfigId. The getters instantiate a prefab taken from the
 * factory center's prefab container. The Change methods then apply meshes, materials, transforms,
 * mirroring, size scaling and effects to an existing character. Config ids are formed by adding
 * offsets (substitute, left-handed, cheerleader variation) to base ids, so each combined id needs
 * its own config. Init must run before any lookup, because GetConfig reads the dictionary that
 * Init fills.
 */
using UnityCustom.ResourcesManagement.Factories;
using UnityEngine;
using UnityCustom.CustomUtils;
using System.Collections.Generic;
using LanvaNix.Gameplay.Characters;
using System;
using UnityCustom;
using LanvaNix.ResourcesManagement.Teams;
using UnityCustom.StructUtils;
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement.GameFields.Balls;
using UnityCustom.Graphics.Fx;

namespace LanvaNix.ResourcesManagement.Characters
{
    [CreateAssetMenu(fileName = "charactersFactory", menuName = "LanvaNix/Resources/Characters/Characters Factory")]
    public class CharactersFactory : IResourceFactory
    {
        #region CONST
        /// <summary>
        /// These are material codes used in mesh configs, which GetMaterialId swaps for team or
        /// character values. Any other code is used as a material id as it stands.
        /// </summary>
        private const int C_BODY_MATERIAL_ID = 0;
        private const int C_PROPS_MATERIAL_ID = 1;
        private const int C_HEAD_MATERIAL_ID = 10;
        private const int C_NUMBER_MATERIAL_ID = 20;
        private const int C_FLAG_MATERIAL_ID = 30;
        #endregion

        #region VARS
        /// <summary>
        /// Not saved with the asset. Init rebuilds it from the serialized configs whenever it is
        /// null.
        /// </summary>
        [NonSerialized]
        private Dictionary<int, CharactersFactoryConfig> m_configsDict;


        /// <summary>
        /// When set, ChangeConfig places CharacterData.Size within m_sizeRange, maps that ratio
        /// into m_scaleRange, and scales the character by one plus m_additionalScaleCoef times the
        /// result.
        /// </summary>
        [SerializeField, Header("Character size")]
        private bool m_scaleCharactersWithSize = true;
        [SerializeField]
        private Vector3 m_additionalScaleCoef = new Vector3(0.08f, 0.15f, 0.08f);
        /// <summary>
        /// With the default range of 170 to 170, Mathf.InverseLerp gets equal bounds and returns 0,
        /// so every size maps to the low end. With the default scale range of 1 to 1, the scale is
        /// (1.08, 1.15, 1.08).
        /// </summary>
        [SerializeField]
        private Vector2 m_sizeRange = Vector2.one * 170;
        [SerializeField]
        private Vector2 m_scaleRange = Vector2.one;


        /// <summary>
        /// Base id for cheerleaders, to which the variation is added. With the default, variation 3
        /// reads config 20003.
        /// </summary>
        [SerializeField, Header("Cheerleader")]
        private int m_cheerleaderConfigId = 20000;


        /// <summary>
        /// Single config id used for every flag bearer, whatever that character's data holds.
        /// </summary>
        [SerializeField, Header("Flag bearer")]
        private int m_flagBearerConfigId = 10000;

        /// <summary>
        /// Added to the team's body material id when the visitor jersey is requested. With the
        /// default, body material 40 becomes 41.
        /// </summary>
        [SerializeField]
        private int m_visitorJerseyMatIdOffset = 1;


        [SerializeField, Header("Head override")]
        private int m_headMeshIdOffset = 20000;
        #endregion


        /// <summary>
        /// Fills the lookup once, and later calls do nothing while the dictionary exists. Each
        /// entry must cast to CharactersFactoryConfig, or reading ConfigId throws. ConfigIds must
        /// be distinct, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        public void Init()
        {
            if(m_configsDict == null)
            {
                int configsNb = m_configs.Length;
                m_configsDict = new Dictionary<int, CharactersFactoryConfig>(configsNb);
                for(int i = configsNb - 1; i > -1; i--)
                {
                    CharactersFactoryConfig config = m_configs[i] as CharactersFactoryConfig;
                    m_configsDict.Add(config.ConfigId, config);
                }
            }
        }

        #region GETTERS
        /// <summary>
        /// Instantiates the prefab named by the config's PrefabId and returns its Character
        /// component. The id is used exactly as given, so callers must already have applied any
        /// offset. No renderer, material or scale setup happens here.
        /// </summary>
        public Character GetCharacterInstance(int configId, CharactersFactoryCenter factoryCenter)
        {
            CharactersFactoryConfig charactersFactoryConfig = GetConfig(configId);

            GameObject characterPrefab = factoryCenter.CharactersPrefabsPackContainer.GetResource<GameObject>(charactersFactoryConfig.PrefabId);
            GameObject character = Instantiate(characterPrefab);
            Character characterCompo = character.GetComponent<Character>();
            return characterCompo;
        }

        /// <summary>
        /// Same as GetCharacterInstance, but the id is m_cheerleaderConfigId plus the variation.
        /// </summary>
        public Character GetCheerleaderInstance(int cheerleaderVariation, CharactersFactoryCenter factoryCenter)
        {
            CharactersFactoryConfig charactersFactoryConfig = GetConfig(m_cheerleaderConfigId + cheerleaderVariation);

            GameObject characterPrefab = factoryCenter.CharactersPrefabsPackContainer.GetResource<GameObject>(charactersFactoryConfig.PrefabId);
            GameObject character = Instantiate(characterPrefab);
            Character characterCompo = character.GetComponent<Character>();
            return characterCompo;
        }
        #endregion
        
        /// <summary>
        /// Restyles an existing character for one roster slot. It resolves the config, then applies
        /// the goalkeeper flag, renderers, mirroring, optional size scaling and effects, in that
        /// order.
        /// </summary>
        public void ChangeConfig(Character character, TeamConfig teamConfig, int teamMateIdx, bool isSubstitute, bool useVisitorJersey, CharactersFactoryCenter factoryCenter, TeamsDatabaseManager teamsDatabaseManager)
        {
            CharacterRuntimeData runtimeData = teamsDatabaseManager.GetCharacterRuntimeData(teamConfig.TeamRoster[teamMateIdx]);
            // Substitutes add the center's substitute offset and skip the handedness offset.
            // Regular left-handed players add the left-handed offset instead. With the center's
            // defaults, base id 5 gives 6 when left-handed and 55 when a substitute.
            int configId = runtimeData.CharacterData.ConfigId + (isSubstitute ? factoryCenter.SubstituteConfigIdOffset : 0);
            if(!isSubstitute)
            {
                configId += runtimeData.CharacterData.IsRightHanded ? 0 : factoryCenter.LeftHandedConfigOffset;
            }

            CharactersFactoryConfig charactersFactoryConfig = GetConfig(configId);
            // Goalkeeper status comes from the resolved config, not from the character data.
            character.IsGoalKeeper = charactersFactoryConfig.IsGoalKeeper;
            SetupRenderers(charactersFactoryConfig, character.RenderersInfo, factoryCenter.CharactersMeshesPackContainer, factoryCenter.CharactersMaterialsPackContainer, teamConfig, runtimeData.CharacterData, useVisitorJersey);

            character.MirrorCharacter(charactersFactoryConfig.MirrorCharacter);

            if (m_scaleCharactersWithSize)
            {
                // The size is mapped to a 0..1 ratio, clamped by Mathf.InverseLerp. With sizes
                // 170..190 and scale range 1..2, a size of 180 gives 0.5, then 1.5, and the scale
                // becomes (1.12, 1.225, 1.12).
                float scaleRatio = Mathf.InverseLerp(m_sizeRange.x, m_sizeRange.y, runtimeData.CharacterData.Size);
                float finalScaleCoef = Mathf.Lerp(m_scaleRange.x, m_scaleRange.y, scaleRatio);
                character.ScaleCharacter(Vector3Utils.VECTOR3_ONE + m_additionalScaleCoef * finalScaleCoef);
            }

            // Effects are created only when missing and otherwise just repositioned, so calling
            // ChangeConfig again on the same character does not add a second copy.
            AddParticleSystems(charactersFactoryConfig, character, factoryCenter.CharactersPrefabsPackContainer);
        }

        /// <summary>
        /// Uses the fixed flag bearer config but the roster character's data, so the head override,
        /// hat hiding and shirt number still follow that character. It applies no mirroring,
        /// scaling or effects, and the home jersey is used because useVisitorJersey keeps its
        /// default of false.
        /// </summary>
        public void ChangeFlagBearerCharacterConfig(Character character, TeamConfig teamConfig, CharactersFactoryCenter factoryCenter, TeamsDatabaseManager teamsDatabaseManager)
        {
            CharacterRuntimeData runtimeData = teamsDatabaseManager.GetCharacterRuntimeData(teamConfig.FlagBearerCharacId);
            CharactersFactoryConfig charactersFactoryConfig = GetConfig(m_flagBearerConfigId);
            SetupRenderers(charactersFactoryConfig, character.RenderersInfo, factoryCenter.CharactersMeshesPackContainer, factoryCenter.CharactersMaterialsPackContainer, teamConfig, runtimeData.CharacterData);
        }

        /// <summary>
        /// Passes null character data, so head override and hat hiding are skipped. Head and number
        /// codes (10 and 20) then fall through GetMaterialId and are used as raw material ids.
        /// </summary>
        public void ChangeCheerleaderConfig(Character character, int cheerleaderVariation, TeamConfig teamConfig, CharactersFactoryCenter factoryCenter, TeamsDatabaseManager teamsDatabaseManager)
        {
            CharactersFactoryConfig charactersFactoryConfig = GetConfig(m_cheerleaderConfigId + cheerleaderVariation);
            SetupRenderers(charactersFactoryConfig, character.RenderersInfo, factoryCenter.CharactersMeshesPackContainer, factoryCenter.CharactersMaterialsPackContainer, teamConfig, null);
        }

        /// <summary>
        /// Walks the mesh configs in step with renderersInfo by index, so renderersInfo must be at
        /// least as long as MeshConfigs. For each slot it sets the enabled state, then optionally
        /// the mesh, the materials, the local position and the local rotation.
        /// </summary>
        private void SetupRenderers(CharactersFactoryConfig config, RendererInfo[] renderersInfo, ResourcePackContainer meshPackContainer, ResourcePackContainer materialsPackContainer, TeamConfig teamConfig, CharacterData data, bool useVisitorJersey = false)
        {
            BaseMeshConfig[] meshConfigs = config.MeshConfigs;
            for(int i = meshConfigs.Length - 1; i > -1; i--)
            {
                BaseMeshConfig meshConfig = meshConfigs[i];

                // The enabled state is applied before the mesh step, so the hidden-hat case below
                // can turn the renderer back off after it was enabled here.
                if(!meshConfig.m_enableRenderer)
                {
                    if (renderersInfo[i].m_renderer != null)
                    {
                        renderersInfo[i].m_renderer.enabled = false;
                    }
                }
                else
                {
                    if (renderersInfo[i].m_renderer != null)
                    {
                        renderersInfo[i].m_renderer.enabled = true;
                    }
                }

                if (meshConfig.m_changeMesh)
                {
                    if(renderersInfo[i].m_meshFilter != null)
                    {
                        // The head override takes priority over the configured mesh and loads
                        // OverrideHeadMeshId from the mesh container. Hat hiding is checked next,
                        // and the configured mesh is the fallback.
                        if(data != null && data.OverrideHeadMesh && i == config.HeadRendererIdx)
                        {
                            renderersInfo[i].m_meshFilter.sharedMesh = meshPackContainer.GetResource<Mesh>(data.OverrideHeadMeshId);
                        }
                        else if (data != null && data.HideHat && i == config.HatRendererIdx)
                        {
                            // Hiding the hat only happens when that slot also has m_changeMesh set
                            // and a MeshFilter. The mesh is cleared and the renderer disabled.
                            renderersInfo[i].m_meshFilter.mesh = null;
                            renderersInfo[i].m_renderer.enabled = false;
                        }
                        else
                        {
                            renderersInfo[i].m_meshFilter.sharedMesh = meshPackContainer.GetResource<Mesh>(meshConfig.m_meshId);
                        }
                    }
                    else if(renderersInfo[i].m_renderer != null)
                    {
                        SkinnedMeshRenderer charBodySkinnedMeshRdr = renderersInfo[i].m_renderer as SkinnedMeshRenderer;
                        if(charBodySkinnedMeshRdr != null)
                        {
                        }   
                    }
                }

                // Only one or two material ids are handled. A config with zero, or three or more,
                // ids leaves the renderer's materials as they are.
                if(meshConfig.m_changeMaterials && renderersInfo[i].m_renderer != null) 
                {
                    if (meshConfig.m_materialsIds.Length == 1)
                    {
                        renderersInfo[i].m_renderer.sharedMaterial = materialsPackContainer.GetResource<Material>(GetMaterialId(meshConfig.m_materialsIds[0], teamConfig, data, renderersInfo[i].m_meshFilter, useVisitorJersey));
                    }
                    else
                    {
                        int materialsNb = meshConfig.m_materialsIds.Length;
                        if (materialsNb == 2)
                        {
                            // The two-slot array is created on first use and reused for every
                            // later two-material renderer, filled in index order before it is
                            // assigned.
                            if (s_dualMaterialsArray == null)
                            {
                                s_dualMaterialsArray = new Material[2];
                            }

                            for (int j = 0; j < materialsNb; j++)
                            {
                                s_dualMaterialsArray[j] = materialsPackContainer.GetResource<Material>(GetMaterialId(meshConfig.m_materialsIds[j], teamConfig, data, renderersInfo[i].m_meshFilter, useVisitorJersey));
                            }

                            renderersInfo[i].m_renderer.sharedMaterials = s_dualMaterialsArray;
                        }
                    }                    
                }

                // Position and rotation changes read the renderer's transform, so m_renderer must
                // be set for any slot that enables them.
                if (meshConfig.m_changePosition)
                {
                    renderersInfo[i].m_renderer.transform.localPosition = meshConfig.m_position;
                }

                if(meshConfig.m_changeRotation)
                {
                    renderersInfo[i].m_renderer.transform.localEulerAngles = meshConfig.m_rotation;
                }
            }
        }

        /// <summary>
        /// Translates a material code into an id. Code 0 gives the team's first body material plus
        /// the visitor offset when requested. Code 1 gives the props material, 10 the character's
        /// head material, 20 the numbers material after rewriting UVs, and 30 the team flag. Codes
        /// 10 and 20 with null data, and any unknown code, are returned unchanged.
        /// </summary>
        private int GetMaterialId(int materialIdType, TeamConfig teamConfig, CharacterData characterData, MeshFilter meshFilter, bool useVisitorJersey)
        {
            switch(materialIdType)
            {
                case C_BODY_MATERIAL_ID:
                    return teamConfig.TeamJerseyBodyMaterialsIds[materialIdType] + (useVisitorJersey ? m_visitorJerseyMatIdOffset : 0);
                case C_PROPS_MATERIAL_ID:
                    return teamConfig.TeamJerseyPropsMaterialId;
                case C_HEAD_MATERIAL_ID:
                    if(characterData != null)
                    {
                        return characterData.HeadMaterialId;
                    }
                    break;
                case C_NUMBER_MATERIAL_ID:
                    if(characterData != null)
                    {
                        // Has a side effect: the mesh filter receives a new UV-shifted mesh before
                        // the numbers material id is returned.
                        return ApplyNumberMaterial(characterData.PlayerNumber, meshFilter);
                    }
                    break;
                case C_FLAG_MATERIAL_ID:
                    return teamConfig.FlagMaterialId;
            }

            return materialIdType;
        }

        /// <summary>
        /// Reaches the characters factory center through the ResourcesManager singleton rather than
        /// through a parameter. It assigns the filter a new copy of its mesh, with UVs moved onto
        /// the number's atlas cell, and returns the shared numbers material id.
        /// </summary>
        private int ApplyNumberMaterial(string number, MeshFilter meshFilter)
        {
            CharactersFactoryCenter charactersCenter = Singleton<ResourcesManager>.Instance.CharactersFactoryCenter;
            Mesh modifiedMesh = charactersCenter.ModifyMeshForNumber(number, meshFilter);
            meshFilter.mesh = modifiedMesh;
            return charactersCenter.CharacterNumbersMatId;
        }

        /// <summary>
        /// Creates or updates four effect containers under the renderers parent and stores each one
        /// back on CharacterRendering. The team boost effect is only configured for
        /// player-controlled characters, so other characters keep whatever TeamBoostFx they already
        /// had.
        /// </summary>
        private void AddParticleSystems(CharactersFactoryConfig config, Character character, ResourcePackContainer prefabContainer)
        {
            CharacterRendering characterRendering = character.CharacterRendering;
            characterRendering.SuperShootFx = ConfigureFx(config.SuperShootFxConfig, characterRendering.RenderersParent, prefabContainer, characterRendering.SuperShootFx);
            characterRendering.SuperChargeFx = ConfigureFx(config.SuperChargeFxConfig, characterRendering.RenderersParent, prefabContainer, characterRendering.SuperChargeFx);
            characterRendering.SuperGoalStopFx = ConfigureFx(config.SuperGoalStopFxConfig, characterRendering.RenderersParent, prefabContainer, characterRendering.SuperGoalStopFx);
            characterRendering.MoveLoopFx = ConfigureFx(config.MoveLoopFxConfig, characterRendering.RenderersParent, prefabContainer, characterRendering.MoveLoopFx);

            if(character.IsControlledByPlayer)
            {
                characterRendering.TeamBoostFx = ConfigureFx(config.TeamBoostFxConfig, characterRendering.RenderersParent, prefabContainer, characterRendering.TeamBoostFx);
            }
        }

        /// <summary>
        /// Instantiates the prefab only when no container exists yet and the prefab id is not
        /// negative. An existing container is reused. If there is no container and the id is
        /// negative or the prefab is missing, it returns null. Otherwise it applies the optional
        /// local rotation and position.
        /// </summary>
        private ParticleSystemsContainer ConfigureFx(RuntimeParticleSystemContainerConfig fxConfig, Transform fxParent, ResourcePackContainer prefabContainer, ParticleSystemsContainer fxContainer = null)
        {
            if(fxContainer == null && fxConfig.m_fxPrefabId > -1)
            {
                GameObject fxPrefab = prefabContainer.GetResource<GameObject>(fxConfig.m_fxPrefabId);
                if(fxPrefab != null)
                {
                    fxContainer = Instantiate(fxPrefab).GetComponent<ParticleSystemsContainer>();
                    // Passing false keeps the prefab's local position, rotation and scale relative
                    // to the new parent instead of preserving its world placement.
                    fxContainer.transform.SetParent(fxParent, false);
                }
            }

            if(fxContainer == null)
            {
                return null;
            }

            if(fxConfig.m_changeRotation)
            {
                fxContainer.transform.localEulerAngles = fxConfig.m_rotation;
            }

            if(fxConfig.m_changePosition)
            {
                fxContainer.transform.localPosition = fxConfig.m_position;
            }

            if(fxConfig.m_changeMaterial)
            {
            }

            return fxContainer;
        }

        /// <summary>
        /// An id with no registered config throws KeyNotFoundException, and a call before Init
        /// fails on the null dictionary.
        /// </summary>
        private CharactersFactoryConfig GetConfig(int configId)
        {
            return m_configsDict[configId];
        }
    }
}
