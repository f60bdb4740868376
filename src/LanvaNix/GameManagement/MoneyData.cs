/*
 * Serializable pair of integer money amounts, weak and strong. The amounts are editable in the
 * inspector through the private serialized fields and are read or written through the properties.
 * SetToZero clears both in one call.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;

namespace LanvaNix.GameManagement
{
    [Serializable]
    public class MoneyData
    {
        [SerializeField]
        private int m_weakMoney;
        [SerializeField]
        private int m_strongMoney;


        public int WeakMoney
        {
            get
            {
                return m_weakMoney;
            }
            set
            {
                m_weakMoney = value;
            }
        }

        
        public int StrongMoney
        {
            get
            {
                return m_strongMoney;
            }
            set
            {
                m_strongMoney = value;
            }
        }


        public void SetToZero()
        {
            m_weakMoney = 0;
            m_strongMoney = 0;
        }
    }
}
