/*
 * Sets up a camera that renders into a square render texture to show reflections on a horizontal
 * surface at m_surfaceHeight. Init either builds the camera objects with CreateCamera or reuses an
 * assigned ReflectiveSurfaceCamera. In both cases it finishes through InitReflectiveCamera, which
 * stores the reflection plane and hands this manager to the ReflectiveSurfaceCamera. Init can run
 * from Start when m_startAuto is set, or be called by other code. Enable forwards to the camera
 * once it exists.
 */
using UnityEngine;

namespace UnityCustom.Graphics.ImageEffects
{
    public class ReflectiveSurfaceManager : MonoBehaviour
    {
        /// <summary>
        /// Pairs a replacement shader with the tag passed to Camera.SetReplacementShader, which
        /// chooses the subshaders that draw objects in the reflection.
        /// </summary>
        [System.Serializable]
        public struct ShaderReplacementData
        {
            [SerializeField]
            private Shader m_shader;
            [SerializeField]
            private string m_replacementTag;


            public Shader Shader { get { return m_shader; } }
            public string ReplacementTag { get { return m_replacementTag; } }
        }

        [SerializeField]
        private ReflectiveSurfaceCamera m_reflectiveCamera;
        [SerializeField]
        private Material m_material;

        /// <summary>
        /// World height of the reflecting surface. InitReflectiveCamera combines it with
        /// m_clipPlaneOffset to build the plane.
        /// </summary>
        [SerializeField]
        private float m_surfaceHeight;
        [SerializeField]
        private bool m_startAuto;

        [Header("Camera settings")]
        [SerializeField]
        private LayerMask m_reflexionLayerMask;

        [SerializeField]
        private float m_reflectiveNear = 0.01f;
        [SerializeField]
        private float m_relfectiveFar = 200f;
        /// <summary>
        /// Edge length in pixels of the square reflection texture. A non-negative size passed to
        /// Init overrides it.
        /// </summary>
        [SerializeField]
        private int m_renderTextureSize = 512;
        [SerializeField]
        private Color m_backgroundColor = Color.white;
        [SerializeField]
        private float m_clipPlaneOffset;

        [SerializeField]
        private ShaderReplacementData[] m_replacementShadersData;

        private void Start()
        {
            if ( m_startAuto )
            {
                Init();
            }            
        }


        /// <summary>
        /// Returns false and creates nothing when the device can't use render textures.
        /// overrideTextureSize affects only a newly created camera: -1 keeps m_renderTextureSize,
        /// 256 gives a 256x256 texture.
        /// </summary>
        public bool Init(int overrideTextureSize = -1)
        {
            bool support = SystemInfo.supportsRenderTextures;

            if (!support)
            {
                return false;
            }
            else
            {
                // An assigned camera keeps its own texture and settings and only gets its plane
                // and manager set again.
                if (m_reflectiveCamera == null)
                {
                    m_reflectiveCamera = CreateCamera(overrideTextureSize);
                }
                else
                {
                    InitReflectiveCamera();                    
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a parent object carrying the ReflectiveSurfaceCamera and a child object at zero
        /// local offset carrying the Camera. The parent's transform moves the camera while the
        /// camera keeps its own child transform.
        /// </summary>
        private ReflectiveSurfaceCamera CreateCamera(int overrideTextureSize = -1)
        {

            GameObject camGO = new GameObject("Refletive Camera id" + GetInstanceID());
            GameObject camChild = new GameObject("cameraChild");
            Transform ct = camChild.transform;
            ct.parent = camGO.transform;
            ct.localPosition = Vector3.zero;
            ct.localRotation = Quaternion.identity;

            Camera reflectiveCamera = camChild.AddComponent<Camera>();
            // Disabled so that Unity does not draw this camera on its own each frame.
            reflectiveCamera.enabled = false;
            reflectiveCamera.nearClipPlane = m_reflectiveNear;
            reflectiveCamera.farClipPlane = m_relfectiveFar;
            reflectiveCamera.backgroundColor = m_backgroundColor;
            reflectiveCamera.useOcclusionCulling = false;

            m_reflectiveCamera = camGO.AddComponent<ReflectiveSurfaceCamera>();

            reflectiveCamera.cullingMask = m_reflexionLayerMask.value;


            // A negative override, such as the default -1, falls back to the serialized size.
            int textSize = overrideTextureSize < 0 ? m_renderTextureSize : overrideTextureSize;
            // Square texture with a 16-bit depth buffer, so the reflected geometry is
            // depth-sorted.
            m_reflectiveCamera.m_reflectionTexture = new RenderTexture(textSize, textSize, 16);
            m_reflectiveCamera.m_reflectionTexture.name = "__WaterReflection" + GetInstanceID();
            m_reflectiveCamera.m_reflectionTexture.isPowerOfTwo = true;
            m_reflectiveCamera.m_ClipPlaneOffset = m_clipPlaneOffset;

            m_reflectiveCamera.m_material = m_material;
            reflectiveCamera.targetTexture = m_reflectiveCamera.m_reflectionTexture;
            int idx = 0;
            // Only the first entry is applied, even when the array holds several.
            if (m_replacementShadersData.Length > 0)
            {
                reflectiveCamera.SetReplacementShader(m_replacementShadersData[idx].Shader, m_replacementShadersData[idx].ReplacementTag);
            }
            InitReflectiveCamera(reflectiveCamera);
            return m_reflectiveCamera;
        }

        private void InitReflectiveCamera(Camera usedCamera = null)
        {
            // The normal in xyz and the distance in w form the plane. With a height of 2 and an
            // offset of 0.1, h is -2.1, so the stored plane is (0, 1, 0, -2.1).
            float h = -m_surfaceHeight - m_clipPlaneOffset;
            Vector3 n = Vector3.up;
            m_reflectiveCamera.m_reflectionPlane = new Vector4(n.x, n.y, n.z, h);
            m_reflectiveCamera.InitCamera(this, usedCamera);
        }


        public float SurfaceHeight { get { return m_surfaceHeight; } }

        public float ClipPlaneOffset { get { return m_clipPlaneOffset; } }

        /// <summary>
        /// Does nothing when Init has not yet created or been given a camera.
        /// </summary>
        public void Enable(bool enable)
        {
            if (m_reflectiveCamera != null)
            {
                m_reflectiveCamera.Enable(enable);
            }
        }
    }

}
