/*
 * Holds the look of the licence part in two variants, optional purchase and required purchase.
 * Each variant has an icon state index, a buy icon colour, a background colour and a count text
 * colour, and PlayingLicensePart picks one variant per call to Display.
 */
using UnityEngine;

namespace LanvaNix.UI.Common.CharacterDataUI {
    /// <summary>
    /// The ui settings that define the PlayingLicensePart given behavior
    /// </summary>
    [CreateAssetMenu(fileName = "playingLicensePartUiSettings", menuName = "LanvaNix/UI/Common/Character Data UI/Playing License Part Ui Settings")]
    public class PlayingLicensePartUiSettings : ScriptableObject {

        [Header("Purchase license icon state")]
        [SerializeField]
        private int m_optionalPurchaseStateIdx;
        [SerializeField]
        private int m_mandatoryPurchaseStateIdx = 1;

        [SerializeField]
        private Color m_optionalPurchaseBuyIconColor;
        [SerializeField]
        private Color m_mandatoryPurchaseBuyIconColor;

        [Header("Background Color")]
        [SerializeField]
        private Color m_optionalPurchaseBackgroundColor;
        [SerializeField]
        private Color m_mandatoryPurchaseBackgroundColor;

        [Header("Text Color")]
        [SerializeField]
        private Color m_optionalPurchaseLicenseNumberColor;
        [SerializeField]
        private Color m_mandatoryPurchaseLicenseNumberColor;

        public int OptionalPurchaseStateIdx { get { return m_optionalPurchaseStateIdx; } }
        public int MandatoryPurchaseStateIdx { get { return m_mandatoryPurchaseStateIdx; } }

        public Color OptionalPurchaseBackgroundColor { get { return m_optionalPurchaseBackgroundColor; } }
        public Color MandatoryPurchaseBackgroundColor { get { return m_mandatoryPurchaseBackgroundColor; } }

        public Color OptionalPurchaseLicenseNumberColor { get { return m_optionalPurchaseLicenseNumberColor; } }
        public Color MandatoryPurchaseLicenseNumberColor { get { return m_mandatoryPurchaseLicenseNumberColor; } }

        public Color OptionalPurchaseBuyIconColor { get { return m_optionalPurchaseBuyIconColor; } }
        public Color MandatoryPurchaseBuyIconColor { get { return m_mandatoryPurchaseBuyIconColor; } }
    }
}
