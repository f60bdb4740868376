/*
 * Sets the render queue of the renderer's shared material once in Awake, which changes every
 * object that uses that material asset.
 */
using UnityEngine;




namespace UnityCustom.Graphics
{
    public class RenderQueueChanger : MonoBehaviour
    {

        [SerializeField]
        private Renderer m_renderer;
        [SerializeField]
        private int m_renderQueue;

        void Awake()
        {
            m_renderer.sharedMaterial.renderQueue = m_renderQueue;
        }

    } // class RenderQueueChanger
} // namespace
