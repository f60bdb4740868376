/*
 * Shows the player's weak and strong money amounts in two text fields with optional toggle icons,
 * colouring them from a shared MoneyUISettings asset. Amounts can come from a MoneyData object,
 * from the game saves manager or from a float array, and every path ends in writing the texts.
 * Only the MoneyData path, which the float array also goes through, changes text colours and icon
 * states.
 */
namespace LanvaNix.UI.Common.MoneyUI
{
    using LanvaNix.GameManagement;
    using LanvaNix.Saves;
    using System;
    using UnityCustom.CustomUI;
    using UnityEngine;
    using UnityEngine.UI;

    public class MoneyUIPart : IMoneyUiPart
    {
        #region Serialized data
        [Header("UI settings")]
        [SerializeField]
        private MoneyUISettings m_uiSettings;

        [Header("Weak money")]
        [SerializeField]
        private CustomToggleImage m_weakMoneyToggleImage;

        [SerializeField]
        private Text m_weakMoneyAmount;

        [Header("Strong money")]
        [SerializeField]
        private CustomToggleImage m_strongMoneyToggleImage;

        [SerializeField]
        private Text m_strongMoneyAmount;
        
        /// <summary>
        /// Reused MoneyData instance for the float-array overload, created on its first call.
        /// </summary>
        [NonSerialized]
        private MoneyData m_dummyMoneyData;
        #endregion
        
        /// <summary>
        /// Any text or icon slot may be left unassigned and is then skipped, and colours and icon
        /// states change only when m_uiSettings is assigned. With isMoneyLost both amounts get the
        /// lost colour and lost icon state; otherwise each amount gets its own colour and both
        /// icons get the default state.
        /// </summary>
        public void UpdateMoney(MoneyData moneyData, bool isMoneyLost = false)
        {
            if (m_weakMoneyAmount != null)
            {
                m_weakMoneyAmount.text = moneyData.WeakMoney.ToString();
            }

            if (m_strongMoneyAmount != null)
            {
                m_strongMoneyAmount.text = moneyData.StrongMoney.ToString();
            }

            if (m_uiSettings != null)
            {
                // Money is lost
                if (isMoneyLost)
                {
                    if (m_weakMoneyAmount != null)
                    {
                        m_weakMoneyAmount.color = m_uiSettings.LostMoneyTextColor;
                    }
                    if (m_strongMoneyAmount != null)
                    {
                        m_strongMoneyAmount.color = m_uiSettings.LostMoneyTextColor;
                    }
                    if (m_weakMoneyToggleImage != null)
                    {
                        m_weakMoneyToggleImage.ChangeState(m_uiSettings.LostMoneyIconState);
                    }
                    if (m_strongMoneyToggleImage != null)
                    {
                        m_strongMoneyToggleImage.ChangeState(m_uiSettings.LostMoneyIconState);
                    }
                }
                // Money is not lost
                else
                {
                    if (m_weakMoneyAmount != null)
                    {
                        m_weakMoneyAmount.color = m_uiSettings.WeakMoneyTextColor;
                    }
                    if (m_strongMoneyAmount != null)
                    {
                        m_strongMoneyAmount.color = m_uiSettings.StrongMoneyTextColor;
                    }
                    if (m_weakMoneyToggleImage != null)
                    {
                        m_weakMoneyToggleImage.ChangeState(m_uiSettings.DefaultIconState);
                    }
                    if (m_strongMoneyToggleImage != null)
                    {
                        m_strongMoneyToggleImage.ChangeState(m_uiSettings.DefaultIconState);
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the text; colour and icon state stay as the last UpdateMoney(MoneyData) call
        /// left them.
        /// </summary>
        public void UpdateWeakMoney(int weakMoney)
        {
            if (m_weakMoneyAmount != null)
            {
                m_weakMoneyAmount.text = weakMoney.ToString();
            }
        }

        public void UpdateStrongMoney(int strongMoney)
        {
            if (m_strongMoneyAmount != null)
            {
                m_strongMoneyAmount.text = strongMoney.ToString();
            }
        }

        /// <summary>
        /// Without an argument, the saves manager is taken from the IGameSavesManager singleton and
        /// cast with as, so that instance must be a GameSavesManager.
        /// </summary>
        public void UpdateMoney(GameSavesManager gameSavesManager = null)
        {
            if (gameSavesManager == null)
            {
                gameSavesManager = Singleton<UnityCustom.Saves.IGameSavesManager>.Instance as GameSavesManager;
            }

            UpdateWeakMoney(gameSavesManager.GetWeakMoney());

            UpdateStrongMoney(gameSavesManager.GetStrongMoney());
        }
        
        /// <summary>
        /// Shows the object first, then truncates each value toward zero, so 12.9 becomes 12. Index
        /// 0 is weak money and index 1 strong money, so the array needs at least two entries, and
        /// since no lost flag is passed the default colours are applied.
        /// </summary>
        public override void UpdateMoney(float[] moneyToDisplay)
        {
            Display();

            if (m_dummyMoneyData == null)
            {
                m_dummyMoneyData = new MoneyData();
            }
            m_dummyMoneyData.WeakMoney = (int)moneyToDisplay[0];
            m_dummyMoneyData.StrongMoney = (int)moneyToDisplay[1];
            
            UpdateMoney(m_dummyMoneyData);
        }

        /// <summary>
        /// Checks activeSelf, the object's own flag, so the object is switched only when its own
        /// state differs, whatever its parents' state.
        /// </summary>
        public override void Display()
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
            
        public override void Hide()
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
