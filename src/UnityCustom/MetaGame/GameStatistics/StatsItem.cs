/*
 * Asset defining one tracked statistic: its id, its start value and how an incoming value combines
 * with the stored one. It also carries a delegate that statistics managers invoke before writing
 * the stat, which lets achievements react to changes.
 */
using UnityEngine;

namespace UnityCustom.MetaGame.GameStatistics
{
    [CreateAssetMenu(fileName = "StatsItem", menuName = "UnityCustom/Meta Game/Stats/Stats item")]
    public class StatsItem : ScriptableObject
    {
        //Class enums
        public enum UpdateStatsType
        {
            /// <summary>
            /// Adds the incoming value to the stored one.
            /// </summary>
            CUMULATIVE,
            /// <summary>
            /// Keeps the larger of the stored and incoming values.
            /// </summary>
            MAX,
            /// <summary>
            /// Keeps the smaller of the stored and incoming values.
            /// </summary>
            MIN
        }

        //Class delegates
        public delegate void OnTryUpdateStatDelegate(float currentValue, float newValue, StatsItem statsItem);

        //Class events
        private event OnTryUpdateStatDelegate m_onTryUpdateDelegateEvent;

        //Class variables
        [Header("General")]
        [SerializeField]
        private int m_id;
        [SerializeField]
        private UpdateStatsType m_statsType;

        [Header("Value")]
        [SerializeField]
        private float m_startValue;

        //Gets/Sets
        public int Id
        {
            get { return m_id; }
        }

        public float StartValue
        {
            get { return m_startValue; }
        }

        public UpdateStatsType StatsType
        {
            get { return m_statsType; }
        }

        /// <summary>
        /// Exposed as a settable delegate property, so handlers are added with +=. Assigning it
        /// directly replaces every attached handler.
        /// </summary>
        public OnTryUpdateStatDelegate OnTryUpdateDelegateEvent
        {
            get { return m_onTryUpdateDelegateEvent; }
            set { m_onTryUpdateDelegateEvent = value; }
        }

        //Class methods
        public float GetNewValue(float formerValue, float newValue)
        {
            // With a stored value of 10 and an incoming value of 4: CUMULATIVE gives 14, MAX gives
            // 10 and MIN gives 4.
            switch (StatsType)
            {
                case UpdateStatsType.CUMULATIVE:
                    {
                        return formerValue + newValue;
                    }
                    break;
                case UpdateStatsType.MAX:
                    {
                        return Mathf.Max(formerValue, newValue);
                    }
                    break;
                case UpdateStatsType.MIN:
                    {
                        return Mathf.Min(formerValue, newValue);
                    }
                    break;
            }

            // Reached only for a type outside the three handled cases, and keeps the stored value.
            return formerValue;
        }
    }
}
