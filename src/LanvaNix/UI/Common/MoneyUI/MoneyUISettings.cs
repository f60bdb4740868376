/*
 * Holds the text colours and toggle-image state indices that MoneyUIPart applies to money amounts,
 * as a read-only asset created from the editor's create menu.
 */
namespace LanvaNix.UI.Common.MoneyUI
{
    using UnityEngine;

    [CreateAssetMenu(fileName = "moneyUISettings", menuName = "LanvaNix/UI/Common/Money UI Settings")]
    public class MoneyUISettings : ScriptableObject
    {
        #region Serialized data
        /// <header>Money text colors</header>
        /// <order>0</order>
        [Header("Money text colors")]
        [SerializeField]
        private Color m_weakMoneyTextColor;

        [SerializeField]
        private Color m_strongMoneyTextColor;

        [SerializeField]
        private Color m_lostMoneyTextColor;

        /// <header>Toggle image states</header>
        /// <order>1</order>
        [Header("Toggle image states")]
        [SerializeField]
        private int m_defaultIconState;

        /// <summary>
        /// Defaults to 1 while the default state defaults to 0, so a new asset already shows a
        /// different icon state for lost money.
        /// </summary>
        [SerializeField]
        private int m_lostMoneyIconState = 1;
        #endregion

        #region Getters
        public Color WeakMoneyTextColor { get { return m_weakMoneyTextColor; } }
        public Color StrongMoneyTextColor { get { return m_strongMoneyTextColor; } }
        public Color LostMoneyTextColor { get { return m_lostMoneyTextColor; } }

        public int DefaultIconState { get { return m_defaultIconState; } }
        public int LostMoneyIconState { get { return m_lostMoneyIconState; } }
        #endregion
    }
}
