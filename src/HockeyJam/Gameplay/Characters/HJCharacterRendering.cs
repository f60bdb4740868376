/*
 * Swaps a character's stick between the intact and broken meshes and plays a particle effect when
 * the stick breaks. OnStickBroken builds the effect the first time it is needed, then hides the
 * normal stick and shows the broken one. OnStickReplaced stops the effect and reverses the swap,
 * so it relies on OnStickBroken having created the effect first.
 */
using LanvaNix.Gameplay.Characters;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Characters;
using UnityCustom.CustomUtils;
using UnityCustom.Graphics.Fx;
using UnityEngine;

namespace HockeyJam.Gameplay.Characters
{
    public class HJCharacterRendering : CharacterRendering
    {
        /// <summary>
        /// These are indices into MeshRenderersInfo for the intact and broken stick renderers.
        /// </summary>
        [Header("Stick renderer change", order = 1)]
        [Header("Stick breaking", order = 0)]
        [SerializeField]
        private int m_normalStickRendererIdx = 8;
        [SerializeField]
        private int m_brokenStickRendererIdx = 9;

        /// <summary>
        /// These ids fetch the effect prefab and the mesh from the characters factory. m_meshFxIdx
        /// picks which particle system in the effect receives that mesh.
        /// </summary>
        [Header("Stick break fx")]
        [SerializeField]
        private int m_brokenStickFxId = 200;
        [SerializeField]
        private int m_fxMeshId = 30;
        [SerializeField]
        private int m_meshFxIdx = 0;
        [System.NonSerialized]
        private ParticleSystemsContainer m_stickBreakFx;


        public void OnStickBroken()
        {
            if (m_stickBreakFx == null)
                CreateFx ();

            m_stickBreakFx.Play ();
            // The intact stick's whole GameObject is deactivated, while the broken stick only has
            // its renderer toggled.
            MeshRenderersInfo[m_normalStickRendererIdx].m_renderer.gameObject.SetActive (false);
            MeshRenderersInfo[m_brokenStickRendererIdx].m_renderer.enabled = true;
        }


        private void CreateFx()
        {
            CharactersFactoryCenter charactersFactoryCenter = Singleton<ResourcesManager>.Instance.CharactersFactoryCenter;
            m_stickBreakFx = charactersFactoryCenter.GetPrefabInstance (m_brokenStickFxId).GetComponent<ParticleSystemsContainer> ();
            Mesh meshFx = charactersFactoryCenter.CharactersMeshesPackContainer.GetResource<Mesh> (m_fxMeshId);

            // The chosen particle system emits the fetched mesh with the intact stick's material,
            // so the emitted meshes share the stick's look.
            ParticleSystem psFx = m_stickBreakFx.ParticleSystemGroup.ParticleSystems[m_meshFxIdx];
            ParticleSystemRenderer meshRenderer = psFx.GetComponent<ParticleSystemRenderer> ();
            meshRenderer.mesh = meshFx;
            meshRenderer.sharedMaterial = MeshRenderersInfo[m_normalStickRendererIdx].m_renderer.sharedMaterial;

            Transform fxTransform = m_stickBreakFx.transform;
            fxTransform.SetParent (m_parentCharacter.transform, false);
            fxTransform.localPosition = Vector3Utils.VECTOR3_ZERO;
            fxTransform.localRotation = QuaternionUtils.QUATERNION_IDENTITY;
            // After parenting at the character's origin, the world height is forced to 0 so the
            // effect sits at ground level.
            Vector3 position = fxTransform.position;
            position.y = 0f;
            fxTransform.position = position;
        }


        public void OnStickReplaced()
        {
            // Clear removes particles that are still alive, so none remain once the stick is back.
            m_stickBreakFx.Stop ();
            m_stickBreakFx.Clear ();
            MeshRenderersInfo[m_normalStickRendererIdx].m_renderer.gameObject.SetActive (true);
            MeshRenderersInfo[m_brokenStickRendererIdx].m_renderer.enabled = false;
        }
    }
}
