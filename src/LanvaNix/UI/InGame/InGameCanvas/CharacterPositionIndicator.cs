/*
 * Shows an arrow for a linked character while that character is not visible to the game camera,
 * pinned to the viewport edge nearest the character and rotated to point toward it. Init parents
 * and scales the indicator, links the character and sets the initial shown state. UpdateVisibility
 * rechecks camera visibility at most once per m_visibiltyCheckFreq seconds and returns whether the
 * arrow is shown. UpdatePosition places the arrow by setting its anchors to an edge point in
 * viewport space. Both take the camera on each call.
 */
using UnityEngine;
using UnityEngine.UI;
using LanvaNix.Gameplay.Characters;
using UnityCustom.CustomUtils;
using System;

namespace LanvaNix.UI.InGame.InGameCanvas
{
    public class CharacterPositionIndicator : MonoBehaviour
    {
        [SerializeField]
        private Image m_mainImage = null;
        /// <summary>
        /// Multiplier and offset remap the clamped 0..1 coordinate along the edge, e.g. offset 0.1
        /// and multiplier 0.8 map 0..1 onto 0.1..0.9.
        /// </summary>
        [SerializeField]
        private Vector2 m_indicatorMultiplier = Vector2.zero;
        [SerializeField]
        private Vector2 m_indicatorOffset = Vector2.zero;
        [SerializeField]
        private float m_visibiltyCheckFreq = 0.2f;

        [NonSerialized]
        private Character m_linkedCharacter = null;
        /// <summary>
        /// True when the arrow is shown, which is the opposite of the character being visible to
        /// the camera.
        /// </summary>
        [NonSerialized]
        private bool m_isVisible = false;
        [NonSerialized]
        private float m_lastVisibilityCheckTime = 0f;
        
        #region Init / uninit
        public void Init(Character character, Transform parent, Camera gameCamera, Canvas parentCanvas)
        {
            transform.SetParent(parent, false);
            transform.localScale = Vector3Utils.VECTOR3_ONE;

            m_linkedCharacter = character;
            // Inverted so the arrow starts shown only when the character is off camera.
            m_isVisible = !m_linkedCharacter.IsVisibleByCamera(gameCamera);
            Display(m_isVisible);
            m_lastVisibilityCheckTime = Time.time;
            // This fixed color replaces whatever color the image had in the inspector.
            m_mainImage.color = new Color(0.25f, 0.8f, 0f, 0.8f);
        }
        #endregion

        #region Update
        public bool UpdateVisibility(Camera camera)
        {
            if (Time.time - m_lastVisibilityCheckTime >= m_visibiltyCheckFreq)
            {
                bool isVisible = m_linkedCharacter.IsVisibleByCamera(camera);
                // Equal values mean the shown state is out of date, since it must be the opposite
                // of the character's visibility. For example, if the arrow is shown (true) and the
                // character is now visible (true), the arrow is hidden.
                if (m_isVisible == isVisible)
                {
                    m_isVisible = !isVisible;
                    Display(m_isVisible);
                }
                m_lastVisibilityCheckTime = Time.time;
            }
            return m_isVisible;
        }

        public void UpdatePosition(Camera gameCamera)
        {
            Vector3 viewportPos = gameCamera.WorldToViewportPoint(m_linkedCharacter.Position);
            // Points behind the camera project mirrored, so mirroring them about the viewport
            // centre puts the arrow on the correct side.
            if (viewportPos.z < 0)
            {
                viewportPos = new Vector3(1f - viewportPos.x, 1f - viewportPos.y, -viewportPos.z);
            }
            // Clamping to 0..1 pushes any off-screen coordinate onto the matching edge;
            // coordinates already on screen stay in between.
            Vector2 viewportPos2d = new Vector2(Mathf.Clamp01(viewportPos.x), Mathf.Clamp01(viewportPos.y));
            Vector3 eulerAngles;
            // Bottom edge: the bottom-left corner points at 135°, the bottom-right corner at 225°,
            // and any other point points down at 180° with x remapped along the edge.
            if (viewportPos2d.y <= 0f)
            {
                if (viewportPos2d.x <= 0f)
                {
                    eulerAngles = new Vector3(0f, 0f, 135f);
                }
                else if (viewportPos2d.x >= 1f)
                {
                    eulerAngles = new Vector3(0f, 0f, 225f);
                }
                else
                {
                    eulerAngles = new Vector3(0f, 0f, 180f);
                    viewportPos2d.x = m_indicatorOffset.x + m_indicatorMultiplier.x * viewportPos2d.x;
                }
            }
            else
            {
                // Above the bottom edge, x at 0 puts the arrow on the left edge at 90°; any other
                // x puts it on the right edge at 270° with x forced to 1. In both cases y is then
                // remapped along that side.
                if (viewportPos2d.x <= 0f)
                {
                    eulerAngles = new Vector3(0f, 0f, 90f);
                }
                else
                {
                    eulerAngles = new Vector3(0f, 0f, 270f);
                    viewportPos2d.x = 1f;
                }
                viewportPos2d.y = m_indicatorOffset.y + m_indicatorMultiplier.y * viewportPos2d.y;
            }

            // Setting both anchors to one point and zeroing anchoredPosition puts the indicator
            // exactly at that viewport fraction of its parent rect. The cast assumes the object
            // has a RectTransform.
            RectTransform thisRT = transform as RectTransform;
            thisRT.anchorMin = viewportPos2d;
            thisRT.anchorMax = viewportPos2d;
            thisRT.anchoredPosition = Vector2.zero;
            thisRT.localEulerAngles = eulerAngles;
        }

        #endregion

        private void Display(bool display)
        {
            m_mainImage.enabled = display;
        }
    }
    
}
