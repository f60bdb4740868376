using UnityEngine;

namespace UnityCustom.Graphics.ImageEffects
{
    /// <summary>
    /// Drives the disabled reflection camera built by ReflectiveSurfaceManager: each frame it
    /// mirrors the main camera across the reflection plane, renders into the reflection texture
    /// and hands that texture to the surface material.
    /// </summary>
    public class ReflectiveSurfaceCamera : MonoBehaviour
    {
        private const string c_reflectionTextureName = "_ReflectionTex";

        public RenderTexture m_reflectionTexture;
        public Material m_material;
        public float m_ClipPlaneOffset;
        /// <summary>
        /// Plane as (normal, distance): a point p lies on it when dot(normal, p) + w = 0.
        /// </summary>
        public Vector4 m_reflectionPlane;

        [SerializeField]
        private Camera m_camera;

        public Camera ReflectionCamera { get { return m_camera; } }

        public void InitCamera(ReflectiveSurfaceManager manager, Camera usedCamera = null)
        {
            // Without a camera given, the one set on this object in the scene is kept.
            if (usedCamera != null)
            {
                m_camera = usedCamera;
            }

            if (m_material != null && m_reflectionTexture != null)
            {
                m_material.SetTexture(c_reflectionTextureName, m_reflectionTexture);
            }
        }

        public void Enable(bool enable)
        {
            enabled = enable;
        }

        private void LateUpdate()
        {
            Camera sourceCamera = Camera.main;
            if (m_camera == null || sourceCamera == null)
            {
                return;
            }

            Vector3 normal = new Vector3(m_reflectionPlane.x, m_reflectionPlane.y, m_reflectionPlane.z);
            Transform source = sourceCamera.transform;
            float distanceToPlane = Vector3.Dot(normal, source.position) + m_reflectionPlane.w;

            Transform reflected = m_camera.transform;
            reflected.position = source.position - 2f * distanceToPlane * normal;
            reflected.rotation = Quaternion.LookRotation(Vector3.Reflect(source.forward, normal), Vector3.Reflect(source.up, normal));
            m_camera.fieldOfView = sourceCamera.fieldOfView;
            m_camera.aspect = sourceCamera.aspect;
            m_camera.Render();
        }
    }
}
