/*
 * Stores, as an asset made from the editor's create menu, the ordered list of tutorial pages that
 * TutorialPanel steps through by index. Each TutorialStep bundles the localized title and
 * description ids, an animator number, a background sprite, and the flags that decide which
 * arrows, on-screen controls, gauges and crowd effect appear on that page. All values are set in
 * the inspector and exposed read-only.
 */
using UnityCustom.Localization;
using UnityEngine;
using UnityEngine.Serialization;

namespace LanvaNix.UI.Common.Tutorials
{
    [CreateAssetMenu(fileName = "tutorialStepsSettings", menuName = "LanvaNix/UI/Common/Tutorial/Steps settings")]
    public class TutorialStepsSettings : ScriptableObject
    {
        /// <summary>
        /// Array order is page order, and TutorialPanel needs at least one entry.
        /// </summary>
        [SerializeField] private TutorialStep[] m_steps;

        /// <summary>
        /// Returns the serialized array itself, not a copy, so writes to its elements change the
        /// loaded asset's data.
        /// </summary>
        public TutorialStep[] Steps { get { return m_steps; } }

        [System.Serializable]
        public class TutorialStep
        {
            #region general tutorial UI
            [Header("Tutorial General UI")]
            [StringID]
            [SerializeField] private int m_titleTextId;
            [StringID]
            [SerializeField] private int m_descTextId;
            #endregion
            #region anim
            [Header("Anim number")]
            [SerializeField] private int m_animNumber;
            #endregion
            #region tutorial screen UI
            [Header("Tutorial screen UI")]
            [SerializeField] private Sprite m_backgroundSprite;
            [SerializeField] private bool m_displayArrow, m_displayArrow2;
            #region screen buttons UI
            [Header("Screen buttons")]
            [FormerlySerializedAs("m_displayJoytisck")]
            [SerializeField] private bool m_displayJoystick;
            [SerializeField] private bool m_displayShootButton;
            [SerializeField] private bool m_displayChargeButton;
            [SerializeField] private bool m_displayPassButton;
            [SerializeField] private bool m_displayCallForPassButton;
            [SerializeField] private bool m_displayFaceoffButton;
            [SerializeField] private bool m_displayFaceoffGauges;
            [SerializeField] private bool m_displayHailCrowdButton;
            /// <summary>
            /// True plays the crowd particle effect on this page; false stops it and clears its
            /// particles.
            /// </summary>
            [SerializeField] private bool m_playHailCrowdFx;
            #endregion
            #endregion

            public int TitleTextId { get { return m_titleTextId; } }
            public int DescTextId { get { return m_descTextId; } }
            public bool DisplayArrow { get { return m_displayArrow; } }
            public bool DisplayJoystick { get { return m_displayJoystick; } }
            public bool DisplayShootButton { get { return m_displayShootButton; } }
            public bool DisplayChargeButton { get { return m_displayChargeButton; } }
            public bool DisplayPassButton { get { return m_displayPassButton; } }
            public bool DisplayCallForPassButton { get { return m_displayCallForPassButton; } }
            public bool DisplayFaceoffButton { get { return m_displayFaceoffButton; } }
            public bool DisplayFaceoffGauges { get { return m_displayFaceoffGauges; } }
            public bool DisplayHailCrowdButton { get { return m_displayHailCrowdButton; } }
            public bool PlayHailCrowdFx { get { return m_playHailCrowdFx; } }
            public bool DisplayArrow2 { get { return m_displayArrow2; } }
            public Sprite BackgroundSprite { get { return m_backgroundSprite; } }
            public int AnimNumber { get { return m_animNumber; } }
        }
    }
}
