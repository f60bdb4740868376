/*
 * Shows or hides the faceoff section by activating its game object and tracking that in
 * IsDisplayed. Display hides the faceoff icon, and only OnFaceoffStart turns it back on.
 * UpdateFaceoffPart sets the two sliders from the game actors manager's current faceoff
 * coefficients.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LanvaNix.Gameplay;
namespace LanvaNix.UI.InGame.InGameCanvas
{
    public class FaceoffCanvasPart : MonoBehaviour
    {
        [Header("Sliders")]
        [SerializeField]
        private Slider m_faceoffSlider0 = null;
        [SerializeField]
        private Slider m_faceoffSlider1 = null;

        [Header("UI")]
        [SerializeField]
        private Image m_faceoffIcon = null;

        [NonSerialized]
        private bool m_isDisplayed = false;

        #region Init / UnInit
        public void Display()
        {
            gameObject.SetActive(true);
            m_isDisplayed = true;
            m_faceoffIcon.enabled = false;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            m_isDisplayed = false;
        }

        public bool IsDisplayed
        {
            get
            {
                return m_isDisplayed;
            }
        }
        #endregion

        public void OnFaceoffStart()
        {
            m_faceoffIcon.enabled = true;
        }

        public void UpdateFaceoffPart(GameManager gameManager)
        {
            GameActorsManager gameActorsManager = gameManager.GameActorsManager;
            // The flag picks a side: slider 0 shows the coefficient for true, slider 1 the
            // coefficient for false.
            m_faceoffSlider0.value = gameActorsManager.GetCurrentFaceoffCoef(true);
            m_faceoffSlider1.value = gameActorsManager.GetCurrentFaceoffCoef(false);
        }
    }
}
