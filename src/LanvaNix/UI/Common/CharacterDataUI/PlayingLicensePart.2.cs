/*
 * Draws a character's licence count, usage slider and purchase offer. Display shows the parent,
 * writes the count and either offers the purchase, colored as mandatory or optional from the
 * settings asset with the animator running, or hides the offer and stops the animator. Hide turns
 * the whole part off along with its button and animator.
 */
using UnityCustom.CustomUI;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Common.CharacterDataUI
{
    public class PlayingLicensePart : MonoBehaviour
    {
        #region serialized fields

        [SerializeField, Header("Stamina bar")]
        private GameObject m_playingLicenseParent;

        [SerializeField] protected Text m_currentPlayingLicencesText;
        [SerializeField] private Slider m_currentLicenseUse;
        [SerializeField] private PurchasePlayingLicensePart m_purchasePlayingLicencesPart;
        [SerializeField] private Button m_purchasePlayingLicenseButton;
        [SerializeField] private PlayingLicensePartUiSettings m_uiSettings;
        [SerializeField] private Image m_playingLicenseBackground;

        [SerializeField] private Animator m_animator;

        #endregion

        #region properties

        public PlayingLicensePartUiSettings UiSettings
        {
            get { return m_uiSettings; }
        }

        #endregion

        #region methods

        /// <summary>
        /// The two flags come from CharacterDataPart: purchase shown below the stock cap, mandatory
        /// below the playing minimum. The mandatory flag matters only when the purchase is shown.
        /// </summary>
        public void Display(int playingLicensesCnt, float currentLicenseUse, bool displayPlayingLicensePurchase, bool isPurchaseMandatory)
        {
            if (m_playingLicenseParent != null)
            {
                m_playingLicenseParent.SetActive(true);
            }

            m_currentPlayingLicencesText.text = playingLicensesCnt.ToString();

            if (displayPlayingLicensePurchase)
            {
                if (m_purchasePlayingLicencesPart != null)
                {
                    m_purchasePlayingLicencesPart.Display();
                }

                if (m_purchasePlayingLicenseButton != null)
                {
                    // A disabled Button component stops reacting to clicks while its graphic stays
                    // in place.
                    m_purchasePlayingLicenseButton.enabled = true;
                }

                if (isPurchaseMandatory)
                {
                    m_currentPlayingLicencesText.color = m_uiSettings.MandatoryPurchaseLicenseNumberColor;
                    m_playingLicenseBackground.color = m_uiSettings.MandatoryPurchaseBackgroundColor;
                    if (m_purchasePlayingLicencesPart != null)
                    {
                        m_purchasePlayingLicencesPart.SetBuyIconState(m_uiSettings.MandatoryPurchaseStateIdx);
                        m_purchasePlayingLicencesPart.SetBuyIconBackgroundColor(m_uiSettings.MandatoryPurchaseBuyIconColor);
                    }
                }
                else
                {
                    m_currentPlayingLicencesText.color = m_uiSettings.OptionalPurchaseLicenseNumberColor;
                    m_playingLicenseBackground.color = m_uiSettings.OptionalPurchaseBackgroundColor;
                    if (m_purchasePlayingLicencesPart != null)
                    {
                        m_purchasePlayingLicencesPart.SetBuyIconState(m_uiSettings.OptionalPurchaseStateIdx);
                        m_purchasePlayingLicencesPart.SetBuyIconBackgroundColor(m_uiSettings.OptionalPurchaseBuyIconColor);
                    }
                }

                if (m_animator != null)
                {
                    m_animator.enabled = true;
                }
            }
            else
            {
                // Without an offer, the text and background keep the colors set by the last call
                // that did offer one.
                if (m_purchasePlayingLicencesPart != null)
                {
                    m_purchasePlayingLicencesPart.Hide();
                }

                if (m_purchasePlayingLicenseButton != null)
                {
                    m_purchasePlayingLicenseButton.enabled = false;
                }

                if (m_animator != null)
                {
                    m_animator.enabled = false;
                }
            }

            // The slider shows what is left of the current licence: a use of 0.25 fills it to
            // 0.75.
            m_currentLicenseUse.value = 1.0f - currentLicenseUse;
        }

        /// <summary>
        /// The count text and slider keep their values and reappear with the parent on the next
        /// Display.
        /// </summary>
        public void Hide()
        {
            if (m_purchasePlayingLicenseButton != null)
            {
                m_purchasePlayingLicenseButton.enabled = false;
            }

            if (m_playingLicenseParent != null)
            {
                m_playingLicenseParent.SetActive(false);
            }

            if (m_animator != null)
            {
                m_animator.enabled = false;
            }
        }

        #endregion
    }
}
