/*
 * Tracks two saved balances, a weak and a strong money amount. Fetching reads both with the meta
 * object's defaults, and SaveData writes both. Callers pick a balance by index through GetMoney
 * and SetMoney, or change one by an amount through the Add methods. The Add methods mark the
 * object dirty and try a save.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityCustom.CustomUtils;

namespace UnityCustom.Saves
{
    public class MoneySaveObject : ISaveObject
    {
        protected int m_weakMoney;
        protected int m_strongMoney;

        public MoneySaveObject(IMetaSaveObject metaSaveObject, List<object> indexesData)
            : base(metaSaveObject, indexesData)
        {
        }

        public override void FetchData(ISaver saver, OnDataFetchedDelegate onDataFetchedDelegate = null, object additionalData = null)
        {
            // Neither base.FetchData nor the saver receives additionalData; both get null.
            base.FetchData(saver, onDataFetchedDelegate, null);
            saver.Fetch(this, null, OnDataUpToDate);
        }

        void OnDataUpToDate(ISaver saver, bool success, object additionalData = null)
        {
            if (success)
            {
                IMoneyMetaSaveObject metaSaveObject = MetaSaveObject as IMoneyMetaSaveObject;

                m_weakMoney = saver.GetInt(this, metaSaveObject.WeakMoneyField.FieldKey, (int)metaSaveObject.WeakMoneyField.DefaultValue);
                m_strongMoney = saver.GetInt(this, metaSaveObject.StrongMoneyField.FieldKey, (int)metaSaveObject.StrongMoneyField.DefaultValue);
            }

            OnDataFetched(saver, success);
        }

        protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
        {
            // The base step always gets true; changeUpdateTime only reaches saver.Save.
            base.SaveData(saver, onDataUpdatedDelegate, true);
            IMoneyMetaSaveObject metaSaveObject = MetaSaveObject as IMoneyMetaSaveObject;

            saver.SetInt(this, m_weakMoney, metaSaveObject.WeakMoneyField.FieldKey);
            saver.SetInt(this, m_strongMoney, metaSaveObject.StrongMoneyField.FieldKey);

            saver.Save(this, changeUpdateTime);
        }

        public int GetMoney(int moneyIdx)
        {
            // Index 0 selects weak money; every other index, negative ones included, selects
            // strong money.
            if (moneyIdx == 0)
                return WeakMoney;
            else
                return StrongMoney;
        }

		public bool SetMoney(int newMoney, int moneyIdx)
		{
			bool changed = false;
			if (moneyIdx == 0)
				changed = SetWeakMoney(newMoney);
			else
				changed = SetStrongMoney(newMoney);
			// The save attempt runs whether or not the balance changed; the return value only
			// reports the change.
			TrySaveDataToMainSaver();
			return changed;
		}

        public void AddWeakMoney(int moneyToAdd)
        {
            if (moneyToAdd == 0)
                return;
            // Adding cannot push the balance below zero: with 30 held, adding -50 leaves 0 rather
            // than -20.
            m_weakMoney = Mathf.Max(0, moneyToAdd + m_weakMoney);
            m_isDirty = true;
            TrySaveDataToMainSaver();
        }

        /// <summary>
        /// Virtual so a subclass can change how strong money is added; this version clamps at zero
        /// like AddWeakMoney.
        /// </summary>
        public virtual void AddStrongMoney(int moneyToAdd)
        {
            if (moneyToAdd == 0)
                return;
            m_strongMoney = Mathf.Max(0, moneyToAdd + m_strongMoney);
            m_isDirty = true;
            TrySaveDataToMainSaver();
        }

        /// <summary>
        /// Marks dirty only on a real change and does not save; SetMoney makes the save attempt.
        /// </summary>
        private bool SetWeakMoney(int newMoney)
		{
            if (m_weakMoney != newMoney)
            {
                m_weakMoney = newMoney;
                m_isDirty = true;
				return true;
            }
			return false;
        }

        private int WeakMoney { get { return m_weakMoney; } }

        private bool SetStrongMoney(int newMoney)
		{
            if (m_strongMoney != newMoney)
            {
                m_strongMoney = newMoney;
                m_isDirty = true;
				return true;
            }
			return false;
        }

        private int StrongMoney { get { return m_strongMoney; } }
    }
}
