/*
 * Asset holding the localization string ids for the own-goal and extra-time labels, read through
 * read-only properties. The StringID attribute marks the fields as string ids.
 */
using UnityCustom.Localization;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels.MatchSummaryParts
{
    [CreateAssetMenu(fileName = "matchSummaryGoalPartUiSettings", menuName = "LanvaNix/UI/Match Summary Parts/Match Summary Goal Part Ui Settings")]
    public class MatchSummaryGoalPartUiSettings : ScriptableObject
    {
        [SerializeField]
        [StringID]
        private int m_ownGoalStringId;
        [SerializeField]
        [StringID]
        private int m_extraTimeStringId;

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
