/*
 * Asset holding the price of replaying a match, as a MoneyData amount set in the inspector and
 * read through ReplayCost.
 */
using UnityEngine;using System;

namespace LanvaNix.GameManagement.MatchReplaying
{
    [CreateAssetMenu(fileName = "matchReplaySettings", menuName = "LanvaNix/Game Management/Match replaying/Match Replay Settings")]
    public class MatchReplaySettings : ScriptableObject
    {
        [SerializeField]
        private MoneyData m_replayCost;


        public MoneyData ReplayCost
        {
            get
            {
                return m_replayCost;
            }
        }
    }
    
}
