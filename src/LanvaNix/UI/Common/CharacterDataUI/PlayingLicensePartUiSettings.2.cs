/*
 * Colors and icon state indices that PlayingLicensePart chooses between depending on whether a
 * licence purchase is optional or mandatory. Each pair covers the buy icon background, the panel
 * background and the count text.
 */
using UnityEngine;

namespace LanvaNix.UI.Common.CharacterDataUI
{
    [CreateAssetMenu(fileName = "playingLicensePartUiSettings", menuName = "LanvaNix/UI/Common/Character Data UI/Playing License Part Ui Settings")]
    public class PlayingLicensePartUiSettings : ScriptableObject
    {
        #region serialized fields

        /// <summary>
        /// Both indices go to the buy icon's SetBuyIconState; the optional one defaults to 0 and
        /// the mandatory one to 1 unless set in the asset.
        /// </summary>
        [SerializeField, Header("Purchase license icon state")]
        private int m_optionalPurchaseStateIdx;
        [SerializeField] private Color m_optionalPurchaseBuyIconColor;

        [SerializeField] private Color m_mandatoryPurchaseBuyIconColor;

        [SerializeField, Header("Background Color")]
        private Color m_optionalPurchaseBackgroundColor;
        [SerializeField] private Color m_mandatoryPurchaseBackgroundColor;

        [SerializeField, Header("Text Color")]
        private Color m_optionalPurchaseLicenseNumberColor;
        [SerializeField] private Color m_mandatoryPurchaseLicenseNumberColor;
        [SerializeField] private int m_mandatoryPurchaseStateIdx = 1;

        #endregion

        #region properties

        public int OptionalPurchaseStateIdx
        {
            get { return m_optionalPurchaseStateIdx; }
        }

        public int MandatoryPurchaseStateIdx
        {
            get { return m_mandatoryPurchaseStateIdx; }
        }

        public Color OptionalPurchaseBackgroundColor
        {
            get { return m_optionalPurchaseBackgroundColor; }
        }

        public Color MandatoryPurchaseBackgroundColor
        {
            get { return m_mandatoryPurchaseBackgroundColor; }
        }

        public Color OptionalPurchaseLicenseNumberColor
        {
            get { return m_optionalPurchaseLicenseNumberColor; }
        }

        public Color MandatoryPurchaseLicenseNumberColor
        {
            get { return m_mandatoryPurchaseLicenseNumberColor; }
        }

        public Color OptionalPurchaseBuyIconColor
        {
            get { return m_optionalPurchaseBuyIconColor; }
        }

        public Color MandatoryPurchaseBuyIconColor
        {
            get { return m_mandatoryPurchaseBuyIconColor; }
        }
        #endregion
    }
}
