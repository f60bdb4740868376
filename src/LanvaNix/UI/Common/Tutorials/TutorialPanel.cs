/*
 * Shows a paged tutorial popup whose pages come, in order, from a TutorialStepsSettings asset.
 * PrepareForDisplay resets to the first page and renders it. The next and previous callbacks move
 * a shared page index and re-render through OnDisplayedScreenChanged, which fills the page
 * counter, the navigation buttons and the animator parameters. It then calls RefreshScreenUi,
 * which applies the step's sprite, overlay flags, particle effect and localized texts. Hiding the
 * panel, whether from the close or the play callback, reports back to GlobalManager.
 */
using System;
using UnityCustom.CustomUI;
using UnityCustom.Localization;
using UnityCustom.Sounds.UISounds;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace LanvaNix.UI.Common.Tutorials
{
    public class TutorialPanel : BaseCanvas
    {

        #region parameters

        #region settings

        [Header("Settings")]
        [SerializeField] private TutorialStepsSettings m_tutorialStepsSettings;

        #endregion

        #region animations

        [Header("Animations")]
        [SerializeField] private Animator m_tutorialAnimator;
        /// <summary>
        /// These name Animator parameters that are set on each page change, so they must match
        /// parameter names in the controller used by m_tutorialAnimator.
        /// </summary>
        [SerializeField] private string m_screenChangedParameter = "ScreenChanged";
        [SerializeField] private string m_screenNumberParameter = "Screen";

        #endregion
        #region UI

        #region general tutorial UI
        [Header("Tutorial General UI")]
        [SerializeField] private GameObject m_nextButton;
        [SerializeField] private GameObject m_previousButton;
        /// <summary>
        /// Keeps references that were saved under the former field name m_playButton.
        /// </summary>
        [FormerlySerializedAs("m_playButton")]
        [SerializeField] private GameObject m_finishTutorialButton;
        [SerializeField] private LocalizedUIText m_titleText;
        [SerializeField] private LocalizedUIText m_descText;
        [SerializeField] private Text m_currentTutorialPageText;
        #endregion
        #region tutorial screen UI
        [Header("Tutorial screen UI")]
        [SerializeField] private Image m_backgroundImage;
        /// <summary>
        /// Each of the two arrows is toggled by its own step flag.
        /// </summary>
        [SerializeField] private Image m_arrow,m_arrow2;
        #region screen buttons UI
        [Header("Screen buttons")]
        [SerializeField] private GameObject m_joytisck;
        [SerializeField] private GameObject m_shootButton;
        [SerializeField] private GameObject m_chargeButton;
        [SerializeField] private GameObject m_passButton;
        [SerializeField] private GameObject m_callForPassButton;
        [SerializeField] private GameObject m_faceoffButton;
        /// <summary>
        /// Every gauge in this array is shown or hidden together by the step's single gauge flag.
        /// </summary>
        [SerializeField] private GameObject[] m_faceoffGauges;
        [SerializeField] private GameObject m_hailCrowdButton;
        [SerializeField] private ParticleSystem m_hailCrowdFx;

        #endregion
        #endregion

        #endregion
        /// <summary>
        /// Zero-based index into the step array. It is not serialized, and PrepareForDisplay sets
        /// it to 0 before each display.
        /// </summary>
        [NonSerialized] private int m_displayedScreenIdx = 0;

        #endregion
        #region general callbacks

        protected override void OnHide(int hideType)
        {
            // The base hide runs first, then GlobalManager is told that the tutorial closed.
            base.OnHide(hideType);
            GlobalManager.Instance.OnTutorialPanelHidden();
        }

        #endregion
        #region display preparation

        public void PrepareForDisplay()
        {
            // Resetting before rendering means every display starts on page 1, whatever page was
            // open when the panel was last hidden.
            m_displayedScreenIdx = 0;
            OnDisplayedScreenChanged();
            UnityCustom.CustomAnalytics.AnalyticsManager.SendEvent("TutorialScreen");
        }

        #endregion
        #region screen UI update

      
        /// <summary>
        /// Re-renders the current page. It needs at least one step, because with an empty array the
        /// lookup of index 0 throws.
        /// </summary>
        private void OnDisplayedScreenChanged(bool playFadeAnimations = false)
        {
            int nummberOfScreens = m_tutorialStepsSettings.Steps.Length;

            // The counter is one-based: index 2 of 5 steps gives 3/5.
            m_currentTutorialPageText.text = m_displayedScreenIdx + 1 + "/" + nummberOfScreens;

            TutorialStepsSettings.TutorialStep currentStep = m_tutorialStepsSettings.Steps[m_displayedScreenIdx];

            RefreshScreenUi(currentStep);

            m_titleText.RefreshText();

            // The navigation buttons are optional. On the first page previous is hidden, and on
            // the last page next is hidden and finish is shown. With a single step, previous and
            // next are both hidden and only finish remains.
            if(m_previousButton != null)
                m_previousButton.SetActive(m_displayedScreenIdx != 0);
            if(m_nextButton != null)
                m_nextButton.SetActive(m_displayedScreenIdx != nummberOfScreens - 1);
            if (m_finishTutorialButton != null)
                m_finishTutorialButton.SetActive(m_displayedScreenIdx == nummberOfScreens - 1);

            // The step's animation number is written on every change. The change trigger fires
            // only when the caller passes true, and none of the callers in this class pass it.
            m_tutorialAnimator.SetInteger(m_screenNumberParameter, currentStep.AnimNumber);
            if (playFadeAnimations)
                m_tutorialAnimator.SetTrigger(m_screenChangedParameter);

            return;
        }

        private void RefreshScreenUi(TutorialStepsSettings.TutorialStep currentStep)
        {
            m_backgroundImage.sprite = currentStep.BackgroundSprite;

            m_arrow.enabled = currentStep.DisplayArrow;
            m_arrow2.enabled = currentStep.DisplayArrow2;

            // Buttons
            m_joytisck.gameObject.SetActive(currentStep.DisplayJoystick);
            m_shootButton.gameObject.SetActive(currentStep.DisplayShootButton);
            m_chargeButton.gameObject.SetActive(currentStep.DisplayChargeButton);
            m_passButton.gameObject.SetActive(currentStep.DisplayPassButton);
            m_callForPassButton.gameObject.SetActive(currentStep.DisplayCallForPassButton);
            m_faceoffButton.gameObject.SetActive(currentStep.DisplayFaceoffButton);
            // Iterates from the last gauge down to index 0; the order has no effect because each
            // gauge gets the same flag.
            for(int i = m_faceoffGauges.Length - 1; i > -1; i--)
            {
                m_faceoffGauges[i].SetActive(currentStep.DisplayFaceoffGauges);
            }
            m_hailCrowdButton.gameObject.SetActive(currentStep.DisplayHailCrowdButton);
            // Stop alone would let particles already emitted live out. Clear removes them, so no
            // effect lingers on a step without it.
            if(currentStep.PlayHailCrowdFx)
            {
                m_hailCrowdFx.Play();
            }
            else
            {
                m_hailCrowdFx.Stop();
                m_hailCrowdFx.Clear();
            }

            // Text is reloaded from the step's ids each time, because both labels are reused for
            // every page.
            m_titleText.ForceRefreshText(currentStep.TitleTextId);
            m_descText.ForceRefreshText(currentStep.DescTextId);

            return;
        }

        #endregion

        #region ui callbacks
        /// <summary>
        /// Plays the confirm sound and hides the panel, which also runs the OnHide notification.
        /// </summary>
        public void OnCloseButtonClicked()
        {
            UISoundPlayer.PlayClickSoundOk();
            Hide();
        }

        /// <summary>
        /// Moves forward only while a next step exists. Example: with 4 steps at index 3, 3 + 1 is
        /// not below 4, so the error sound plays and the index stays.
        /// </summary>
        public void OnNextButtonClicked()
        {
            int nummberOfScreens = m_tutorialStepsSettings.Steps.Length;

            if ((m_displayedScreenIdx + 1) < nummberOfScreens)
            {
                m_displayedScreenIdx++;
                UISoundPlayer.PlayClickSoundOk();

                OnDisplayedScreenChanged();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        /// <summary>
        /// Mirrors the next callback: index 0 cannot go lower, so the error sound plays instead.
        /// </summary>
        public void OnPreviousButtonClicked()
        {
            if ((m_displayedScreenIdx - 1) >= 0)
            {
                m_displayedScreenIdx--;
                UISoundPlayer.PlayClickSoundOk();

                OnDisplayedScreenChanged();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        /// <summary>
        /// Same effect as the close callback.
        /// </summary>
        public void OnPlayButtonClicked()
        {
            UISoundPlayer.PlayClickSoundOk();
            Hide();
        }

        #endregion

        #region settings
        /// <summary>
        /// These give fixed answers to the base canvas queries of the same names; none depends on
        /// the current page.
        /// </summary>
        public override bool CanHideOnBack()
        {
            return false;
        }

        public override bool IsPopup()
        {
            return true;
        }
        public override bool HideOnNewPanelDisplayed()
        {
            return false;
        }
        public override bool MustAddToNavigationList()
        {
            return true;
        }

        #endregion
    }
}
