/*
 * One line of a match goal summary: the scorer's name, an own-goal marker when needed, then the
 * times of each goal. Prepare sets the scorer and clears the times, AddGoalTime adds one time per
 * goal, and Display shows the object and writes the text through a pooled StringBuilder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityCustom;
using UnityCustom.Localization;
using UnityCustom.CustomUtils;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;

namespace LanvaNix.UI.Menu.MenuPanels.MatchSummaryParts
{
    public class MatchSummaryGoalPart : MonoBehaviour
    {
        [SerializeField] Text    m_goalsInfoText            = null;

        // State
        [NonSerialized] private int m_characterId;

        // Data
        [NonSerialized] private List<int> m_goalTimes;


        /// <summary>
        /// Must be called before AddGoalTime, since this is where the list is first created.
        /// Reusing the part clears the old times.
        /// </summary>
        public void Prepare(int scorerId)
        {
            m_characterId = scorerId;

            if (m_goalTimes == null)
            {
                m_goalTimes = new List<int>();
            }
            else
            {
                m_goalTimes.Clear();
            }
        }

        public void Display(string playerName, bool isOwnGoal, MatchSummaryGoalPartUiSettings uiSettings)
        {
            gameObject.SetActive(true);

            WriteGoalInfo(playerName, isOwnGoal, uiSettings);
        }

        /// <summary>
        /// Every goal time is written as the stored value divided by 60 with integer truncation.
        /// Negative times are replaced by the localized extra-time string.
        /// </summary>
        protected void WriteGoalInfo(string playerName, bool isOwnGoal, MatchSummaryGoalPartUiSettings uiSettings)
        {
            LocalizationManager localizationManager = LocalizationManager.Instance;

            var stringBuilder = StringBuilderPool.GetStringBuilder();

            // First add player name:
            stringBuilder.Append(playerName);
            // Then add indication for own goal.
            if (isOwnGoal)
            {
                stringBuilder.Append(localizationManager.GetString(uiSettings.OwnGoalStringId));
                stringBuilder.Append(' ');
            }

            // Produces "name : " for a normal goal; with an own goal the marker string is followed
            // by two spaces before the colon.
            stringBuilder.Append(' ');
            stringBuilder.Append(':');
            // Add the characteristic colon.
            stringBuilder.Append(' ');

            // Times are separated by ", ", so stored values 125 and 3000 give "2, 50", and a -1
            // value shows the extra-time string in its place.
            for (int i = 0, lim = m_goalTimes.Count; i < lim; ++i)
            {
                if (i != 0)
                {
                    stringBuilder.Append(',');
                    stringBuilder.Append(' ');
                }

                // Then add each goal scored.

                if (m_goalTimes[i] >= 0)
                {
                    // Regular time goals.
                    stringBuilder.Append(m_goalTimes[i] / 60);
                }
                else
                {
                    // eg Extratime goals.
                    stringBuilder.Append(localizationManager.GetString(uiSettings.ExtraTimeStringId));
                }
            }

            m_goalsInfoText.text = stringBuilder.ToString();

            // The text is taken out before the builder goes back to the pool, because the pool may
            // hand it out again.
            StringBuilderPool.ReleaseStringBuilder(stringBuilder);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public int CharacterId
        {
            get { return m_characterId; }
        }


        /// <summary>
        /// Appends in call order, which is the order the times are written.
        /// </summary>
        public void AddGoalTime(int goalTime)
        {
            m_goalTimes.Add(goalTime);
        }
    }
}
