using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityCustom.CustomUtils;
using UnityCustom.Saves;

namespace LanvaNix.Saves
{
    /// <summary>
    /// The money of one saved game. Besides the weak and strong money of the base class, it keeps
    /// an encrypted copy of the strong money, which only the game's own changes update, and the
    /// last strong money amount that the backend validated.
    /// </summary>
    public class SavedGameMoneySaveObject : MoneySaveObject
    {
        private int    m_lastValidatedStrongMoney;
        private string m_strongMoneyEncryptedValue;

        public SavedGameMoneySaveObject(IMetaSaveObject metaSaveObject, List<object> indexesData)
            : base(metaSaveObject, indexesData)
        {
        }

        /// <summary>
        /// The backend fields are read before the base class reads the money and reports the end
        /// of the fetch, so they are in place when the fetch is reported.
        /// </summary>
        public override void FetchData(ISaver saver, OnDataFetchedDelegate onDataFetchedDelegate = null, object additionalData = null)
        {
            saver.Fetch(this, null, OnBackendDataUpToDate);
            base.FetchData(saver, onDataFetchedDelegate, additionalData);
        }

        private void OnBackendDataUpToDate(ISaver saver, bool success, object additionalData = null)
        {
            if (success)
            {
                SavedGameMoneyMetaSaveObject metaSaveObject = MetaSaveObject as SavedGameMoneyMetaSaveObject;

                m_lastValidatedStrongMoney = saver.GetInt(this, metaSaveObject.LastValidatedStrongMoneyField.FieldKey, (int)metaSaveObject.LastValidatedStrongMoneyField.DefaultValue);
                m_strongMoneyEncryptedValue = saver.GetString(this, metaSaveObject.StrongMoneyEncryptedValueField.FieldKey, (string)metaSaveObject.StrongMoneyEncryptedValueField.DefaultValue);
            }
        }

        /// <summary>
        /// The backend fields are set before the base class writes the money and saves.
        /// </summary>
        protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
        {
            SavedGameMoneyMetaSaveObject metaSaveObject = MetaSaveObject as SavedGameMoneyMetaSaveObject;

            saver.SetInt(this, m_lastValidatedStrongMoney, metaSaveObject.LastValidatedStrongMoneyField.FieldKey);
            saver.SetString(this, m_strongMoneyEncryptedValue, metaSaveObject.StrongMoneyEncryptedValueField.FieldKey);

            base.SaveData(saver, onDataUpdatedDelegate, changeUpdateTime);
        }

        /// <summary>
        /// The encrypted copy is made before the base class adds the money and saves, so both are
        /// written together. The sum is kept at 0 or more, as the base class does.
        /// </summary>
        public override void AddStrongMoney(int moneyToAdd)
        {
            if (moneyToAdd == 0)
                return;

            m_strongMoneyEncryptedValue = EncryptStrongMoney(Mathf.Max(0, moneyToAdd + m_strongMoney));
            base.AddStrongMoney(moneyToAdd);
        }

        /// <summary>
        /// Checks the strong money against its encrypted copy. A game without a copy yet gets one
        /// of its current amount. A strong money that differs from its copy was changed outside the
        /// game and is set back to the copy; a copy that cannot be read falls back to the last
        /// validated amount.
        /// </summary>
        public void CheckStrongMoney()
        {
            if (string.IsNullOrEmpty(m_strongMoneyEncryptedValue))
            {
                m_strongMoneyEncryptedValue = EncryptStrongMoney(m_strongMoney);
                m_isDirty = true;
                TrySaveDataToMainSaver();
                return;
            }

            int checkedStrongMoney;
            if (!TryDecryptStrongMoney(m_strongMoneyEncryptedValue, out checkedStrongMoney))
            {
                checkedStrongMoney = m_lastValidatedStrongMoney;
                m_strongMoneyEncryptedValue = EncryptStrongMoney(checkedStrongMoney);
                m_isDirty = true;
            }

            if (m_strongMoney != checkedStrongMoney)
            {
                m_strongMoney = checkedStrongMoney;
                m_isDirty = true;
            }

            TrySaveDataToMainSaver();
        }

        /// <summary>
        /// Records the strong money amount that the backend validated.
        /// </summary>
        public void OnStrongMoneyValidated(int validatedStrongMoney)
        {
            if (m_lastValidatedStrongMoney != validatedStrongMoney)
            {
                m_lastValidatedStrongMoney = validatedStrongMoney;
                m_isDirty = true;
                TrySaveDataToMainSaver();
            }
        }

        private static string EncryptStrongMoney(int strongMoney)
        {
            return EncryptionUtils.SimpleCrypt(strongMoney.ToString());
        }

        private static bool TryDecryptStrongMoney(string encryptedValue, out int strongMoney)
        {
            strongMoney = 0;
            try
            {
                return int.TryParse(EncryptionUtils.SimpleDecrypt(encryptedValue), out strongMoney);
            }
            catch (FormatException)
            {
                return false;
            }
            catch (CryptographicException)
            {
                return false;
            }
        }

        public int LastValidatedStrongMoney { get { return m_lastValidatedStrongMoney; } }
        public string StrongMoneyEncryptedValue { get { return m_strongMoneyEncryptedValue; } }
    }
}
