using System;
using UnityEngine;

namespace UnityCustom.ResourcesManagement.Factories
{
    [Serializable]
    public class MeshConfig
    {
        /// <summary>
        /// The mesh is on by default. The scale starts at Vector3.one, so leaving it untouched
        /// keeps the original size.
        /// </summary>
        public bool m_enableMesh = true;
        public bool m_useSpriteInsteadOfMeshes;

        public bool m_changeMesh;
        [Tooltip("ID du mesh (ou du sprite) à utiliser")]
        public int m_meshID; // avec ou sans sprite mais le sprite se réfere à un atlas subdivisé en sprites indexés dans le db.

        public bool m_changePositionRotation;
        public Vector3 m_newPosition;
        public Vector3 m_newEulerAngles;

        public bool m_changeScale;
        public Vector3 m_newScale = Vector3.one;

        public bool m_changeMaterials;
        public int[] m_materialIDs;
    }
}
