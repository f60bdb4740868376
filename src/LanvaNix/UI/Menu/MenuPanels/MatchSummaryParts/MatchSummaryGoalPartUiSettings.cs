/*
 * Asset holding the localization string ids that the goal summary line uses for the own-goal
 * marker and the extra-time label.
 */
using UnityEngine;

using UnityCustom.DataOrganisation.Recursive;
using UnityCustom.Localization;

namespace LanvaNix.UI.Menu.MenuPanels.MatchSummaryParts
{
    [CreateAssetMenu(fileName = "matchSummaryGoalPartUiSettings", 
                     menuName = "LanvaNix/UI/Match Summary Parts/Match Summary Goal Part Ui Settings")]
    public class MatchSummaryGoalPartUiSettings : ScriptableObject
	{
        /// <summary>
        /// Looked up through LocalizationManager.GetString when a goal is an own goal.
        /// </summary>
        [StringID]
        [SerializeField] int m_ownGoalStringId;
        [StringID]
        [SerializeField] int m_extraTimeStringId;

        // Accessors
        public int OwnGoalStringId
        {
            get { return m_ownGoalStringId; }
        }

        public int ExtraTimeStringId
        {
            get { return m_extraTimeStringId; }
        }
	}
}
