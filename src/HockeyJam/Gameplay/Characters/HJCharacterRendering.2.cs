/*
 * Handles the visuals of breaking and replacing a stick. On the first break it creates a particle
 * effect from the characters factory. It gives the effect's mesh-emitting particle system the
 * stick mesh and the intact stick's material, and attaches it to the character at ground level.
 * Every break plays the effect and swaps the intact stick renderer for the broken one. Replacement
 * stops and clears the effect and swaps the renderers back.
 */
using System;
using UnityEngine;
using UnityCustom.Graphics.Fx;
using UnityCustom.CustomUtils;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Characters;
using LanvaNix.Gameplay.Characters;

namespace HockeyJam.Gameplay.Characters
{
    public class HJCharacterRendering : CharacterRendering
    {
        [SerializeField]
        private int         m_meshFxIdx;


        /// <summary>
        /// Created on the first break and reused for later ones.
        /// </summary>
        [NonSerialized]
        private ParticleSystemsContainer    m_stickBreakFx;


        /// <summary>
        /// Indices into MeshRenderersInfo. The intact stick is hidden by deactivating its
        /// GameObject, while the broken stick is shown through its renderer's enabled flag.
        /// </summary>
        [SerializeField]
        [HeaderAttribute("Stick breaking", order=0)]
        [HeaderAttribute("Stick renderer change", order=1)]
        private int         m_normalStickRendererIdx    = 8;
        [SerializeField]
        private int         m_brokenStickRendererIdx    = 9;
        [SerializeField]
        [HeaderAttribute("Stick break fx")]
        private int         m_brokenStickFxId   = 200;
        [SerializeField]
        private int         m_fxMeshId          = 30;


        public void OnStickBroken()
        {
            if(m_stickBreakFx == null)
            {
                CreateFx();
            }

            m_stickBreakFx.Play();

            MeshRenderersInfo[m_normalStickRendererIdx].m_renderer.gameObject.SetActive(false);
            MeshRenderersInfo[m_brokenStickRendererIdx].m_renderer.enabled              = true;
        }


        private void CreateFx()
        {
            CharactersFactoryCenter    factoryCenter   = ResourcesManager.Instance.CharactersFactoryCenter;

            m_stickBreakFx  = factoryCenter.GetPrefabInstance(m_brokenStickFxId).GetComponent<ParticleSystemsContainer>();

            Mesh    mesh    = factoryCenter.CharactersMeshesPackContainer.GetResource<Mesh>(m_fxMeshId);


            // m_meshFxIdx selects which particle system in the group draws the stick mesh.
            ParticleSystem              fx          = m_stickBreakFx.ParticleSystemGroup.ParticleSystems[m_meshFxIdx];
            ParticleSystemRenderer      fxRenderer  = fx.GetComponent<ParticleSystemRenderer>();
            fxRenderer.mesh                         = mesh;
            fxRenderer.sharedMaterial               = MeshRenderersInfo[m_normalStickRendererIdx].m_renderer.sharedMaterial;

            Transform   root   = m_stickBreakFx.transform;
            root.SetParent(m_parentCharacter.transform, false);
            root.localPosition      = Vector3Utils.VECTOR3_ZERO;
            root.localRotation      = QuaternionUtils.QUATERNION_IDENTITY;

            // After parenting at the character's origin, the world height is forced to 0, so the
            // effect sits on the ground plane at any character height.
            Vector3     pos     = root.position;
            pos.y               = 0;
            root.position       = pos;
        }


        /// <summary>
        /// Requires OnStickBroken to have run first, since only it creates m_stickBreakFx.
        /// </summary>
        public void OnStickReplaced()
        {
            m_stickBreakFx.Stop();
            m_stickBreakFx.Clear();

            MeshRenderersInfo[m_normalStickRendererIdx].m_renderer.gameObject.SetActive(true);
            MeshRenderersInfo[m_brokenStickRendererIdx].m_renderer.enabled              = false;
        }
    }
}
