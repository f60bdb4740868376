/*
 * Draws a player's licence count and a usage slider, and toggles the purchase button, icon and
 * animator. Display shows the part in one of three states: no purchase, optional purchase or
 * required purchase. The two purchase states take their colours and icon state from the settings
 * asset. Hide switches off the parent, button and animator.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Common.CharacterDataUI {
    public class PlayingLicensePart : MonoBehaviour {
        [SerializeField]
        [Header("Stamina bar")]
        private GameObject m_playingLicenseParent;

        [SerializeField]
        protected Text m_currentPlayingLicencesText;
        [SerializeField]
        private Slider m_currentLicenseUse;

        [SerializeField]
        private PurchasePlayingLicensePart m_purchasePlayingLicencesPart;
        [SerializeField]
        private Button m_purchasePlayingLicenseButton;

        [SerializeField]
        private PlayingLicensePartUiSettings m_uiSettings;

        [SerializeField]
        private Image m_playingLicenseBackground;

        [SerializeField]
        private Animator m_animator;


        /// <summary>
        /// The count text, background image and slider are not null-checked, so all three must be
        /// assigned.
        /// </summary>
        public void Display(int playingLicensesCnt, float currentLicenseUse, bool displayPlayingLicensePurchase, bool isPurchaseMandatory) {
            if (m_playingLicenseParent != null)
                m_playingLicenseParent.SetActive(true);

            m_currentPlayingLicencesText.text = playingLicensesCnt.ToString();

            // When false, the purchase icon and button are turned off and the animator stops, so
            // the count keeps its last colours.
            if (displayPlayingLicensePurchase) {
                if (m_purchasePlayingLicencesPart != null)
                    m_purchasePlayingLicencesPart.Display();

                if (m_purchasePlayingLicenseButton != null)
                    m_purchasePlayingLicenseButton.enabled = true;

                // Only the colours and icon state differ between required and optional purchase.
                if (isPurchaseMandatory) {
                    m_currentPlayingLicencesText.color = m_uiSettings.MandatoryPurchaseLicenseNumberColor;
                    m_playingLicenseBackground.color = m_uiSettings.MandatoryPurchaseBackgroundColor;
                    if (m_purchasePlayingLicencesPart != null) {
                        m_purchasePlayingLicencesPart.SetBuyIconState(m_uiSettings.MandatoryPurchaseStateIdx);
                        m_purchasePlayingLicencesPart.SetBuyIconBackgroundColor(m_uiSettings.MandatoryPurchaseBuyIconColor);
                    }
                }
                else {
                    m_currentPlayingLicencesText.color = m_uiSettings.OptionalPurchaseLicenseNumberColor;
                    m_playingLicenseBackground.color = m_uiSettings.OptionalPurchaseBackgroundColor;
                    if (m_purchasePlayingLicencesPart != null) {
                        m_purchasePlayingLicencesPart.SetBuyIconState(m_uiSettings.OptionalPurchaseStateIdx);
                        m_purchasePlayingLicencesPart.SetBuyIconBackgroundColor(m_uiSettings.OptionalPurchaseBuyIconColor);
                    }
                }

                if (m_animator != null)
                    m_animator.enabled = true;
            }
            else {
                if (m_purchasePlayingLicencesPart != null)
                    m_purchasePlayingLicencesPart.Hide();

                if (m_purchasePlayingLicenseButton != null)
                    m_purchasePlayingLicenseButton.enabled = false;

                if (m_animator != null)
                    m_animator.enabled = false;
            }

            // The slider shows what is left of the current licence: a use of 0.25 sets it to 0.75.
            m_currentLicenseUse.value = (1 - currentLicenseUse);
        }

        /// <summary>
        /// Leaves the purchase icon object untouched, since it sits under whatever parent is
        /// deactivated.
        /// </summary>
        public void Hide() {
            if (m_purchasePlayingLicenseButton != null)
                m_purchasePlayingLicenseButton.enabled = false;
            if (m_playingLicenseParent != null)
                m_playingLicenseParent.SetActive(false);
            if (m_animator != null)
                m_animator.enabled = false;
        }

        
        public PlayingLicensePartUiSettings UiSettings { get { return m_uiSettings; } }
    }
}
