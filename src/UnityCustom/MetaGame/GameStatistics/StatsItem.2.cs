using UnityEngine;

namespace UnityCustom.MetaGame.GameStatistics
{
    /// <summary>
    /// Item de stats representant une valeur a suivre au cours d'une partie
    /// 
    /// Les stats sont persistantes mais peuvent etre egalement remises a 0 au cours de l'execution
    /// du programe par le joueur via l'UI
    /// </summary>
    [CreateAssetMenu(fileName = "StatsItem", menuName = "UnityCustom/Meta Game/Stats/Stats item")]
    public class StatsItem : ScriptableObject
    {
        [Header("General")]
        [SerializeField]
        private int m_id;

        /// <summary>
        /// definit en partie la logique de calcul de mise a jour de la stat en options
        /// </summary>
        [SerializeField]
        private UpdateStatsType m_statsType;

        [Header("Value")]
        [SerializeField]
        private float m_startValue;


        /// <summary>
        /// Delegue appele lors d'un update du stat item
        /// </summary>
        public delegate void OnTryUpdateStatDelegate(float currentValue, float newValue, StatsItem statsItem);


        /// <summary>
        /// Evenement lie a la sauvegarde du statsItem
        /// </summary>
        private event OnTryUpdateStatDelegate m_onTryUpdateDelegateEvent;




        
        /// <summary>
        /// Combines the stored value with the incoming one, for example former 4 and new 7 give
        /// CUMULATIVE 11, MAX 7, MIN 4.
        /// </summary>
        public float GetNewValue(float formerValue, float newValue)
        {
            switch (StatsType)
            {
                case UpdateStatsType.CUMULATIVE:
                    {
                        return formerValue + newValue;
                    }
                case UpdateStatsType.MAX:
                    {
                        return Mathf.Max(formerValue, newValue);
                    }
                case UpdateStatsType.MIN:
                    {
                        return Mathf.Min(formerValue, newValue);
                    }
            }
            // An unhandled type keeps the stored value unchanged.
            return formerValue;
        }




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

        public OnTryUpdateStatDelegate OnTryUpdateDelegateEvent
        {
            get { return m_onTryUpdateDelegateEvent; }
            // Assigning here replaces every listener, including the achievement manager's link.
            set { m_onTryUpdateDelegateEvent = value; }
        }



        public enum UpdateStatsType
        {
            CUMULATIVE,
            MAX,
            MIN
        }
    }
}
