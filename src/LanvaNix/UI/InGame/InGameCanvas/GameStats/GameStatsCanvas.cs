/*
 * End-of-match stats screen. PrepareForDisplay fills the two team headers, then creates or reuses
 * one CharacterStatsPart row for each character who played, orders the rows under per-team
 * parents, writes every stat into each row, and colors the best and worst values of each stat
 * across all rows. Rows persist in m_characterStatsParts between displays, keyed by character id.
 * The best and worst index lists are shared scratch fields: each Compute call refills them and the
 * Change call right after it reads them, so that pairing must stay in order. Scroll bars are reset
 * two frames later by a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityCustom.CustomUI;
using UnityCustom.Sounds.UISounds;
using LanvaNix.Gameplay;
using LanvaNix.Gameplay.Stats;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.ResourcesManagement;
using LanvaNix.GameConfiguration;
using LanvaNix.UI.Common.TeamUi;
using System.Collections.Generic;
using LanvaNix.DatabaseManagement;
using System;
using System.Collections;
using UnityCustom;
using UnityCustom.CustomAnalytics;
namespace LanvaNix.UI.InGame.InGameCanvas.GameStats
{
    public class GameStatsCanvas : BaseCanvas
    {
        /// <summary>
        /// Values are used as stat indices, and RefreshCharactersStats walks 0 through GOAL_STOPS,
        /// so a stat added after GOAL_STOPS would not be included.
        /// </summary>
        public enum GameStatType : int
        {
            GOAL,
            ASSISTS,
            POINTS,

            SHOOT_IN_BOUNDS,
            FACEOFF,
            CHARGE,
            GOAL_STOPS
        }

        [Header("UI", order = 0)]
        [SerializeField]
        [Header("Teams", order = 1)]
        private TeamUiPart[] m_teamParts = null;

        [Header("Stats parts")]
        [SerializeField]
        private GameObject m_characterStatsPartPrefab = null;
        [SerializeField]
        private RectTransform[] m_characterStatsPartsParents = null;
        [SerializeField]
        private Scrollbar[] m_statsScrollBars = null;

        [SerializeField]
        private Color m_defaultStatColor;
        [SerializeField]
        private Color m_bestStatColor;
        [SerializeField]
        private Color m_worstStatColor;

        [NonSerialized]
        private List<CharacterStatsPart> m_characterStatsParts = null;
        /// <summary>
        /// Row indices holding the best and worst value of the stat being processed; every Compute
        /// call overwrites them.
        /// </summary>
        [NonSerialized]
        private FixedSizeArray<int> m_bestStatIdx = null;
        [NonSerialized]
        private FixedSizeArray<int> m_worstStatIdx = null;


        public void PrepareForDisplay(GameActorsManager gameActorsManager, GameMatchConfiguration gameMatchConfiguration)
        {
            InitTeamsData(gameActorsManager, gameMatchConfiguration);
            TryCreateCharacterStatsParts(gameMatchConfiguration, gameActorsManager);
            // Sends the analytics event on each call.
            AnalyticsManager.SendEvent("GameStatsScreen");
        }

        #region Init
        private void TryCreateCharacterStatsParts(GameMatchConfiguration gameMatchConfiguration, GameActorsManager gameActorsManager)
        {
            if (m_characterStatsParts == null)
            {
                m_characterStatsParts = new List<CharacterStatsPart>();
            }

            PlaceCharactersParts(gameMatchConfiguration, gameActorsManager);
            RefreshCharactersStats(gameActorsManager);
            StartCoroutine(ResetScrollBarsDelayed());
        }

        private void InitTeamsData(GameActorsManager gameActorsManager, GameMatchConfiguration gameMatchConfiguration)
        {
            ResourcesManager gameResource = Singleton<ResourcesManager>.Instance;
            // Exactly two teams are read. Each team part takes the team at the same position in
            // TeamsData, with the score looked up by that team's match id.
            for (int i = 0; i < 2; ++i)
            {
                TeamData teamData = gameActorsManager.TeamsData[i];
                m_teamParts[i].Init(teamData, gameMatchConfiguration.Score[teamData.TeamMatchId], teamData.TeamMatchId, gameResource);
            }
        }

        private void PlaceCharactersParts(GameMatchConfiguration gameMatchConfiguration, GameActorsManager gameActorsManager)
        {
            // i serves as the team match id and also selects the parent container for that team's
            // rows.
            for (int i = 0; i < 2; ++i)
            {
                RuntimeTeamConfig teamData = gameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId(i);

                int siblingIdx = 0;
                for (int j = 0, len = teamData.OrderedCharactersIdx.Count; j < len; j++)
                {
                    CharacterRuntimeData runtimeData = teamData.GetSelectionTeammateRuntimeData(j);
                    // Characters who did not play get no row. siblingIdx counts only the rows that
                    // were placed, so each team's rows are packed in selection order starting at
                    // 0.
                    if (runtimeData.HasPlayedCurrentMatch)
                    {
                        CharacterStatsPart statsPart = GetOrCreateCharacterStatsPart(runtimeData, i);
                        // Reused rows are reordered here as well, so their order follows the
                        // current team order.
                        statsPart.transform.SetSiblingIndex(siblingIdx);
                        siblingIdx = siblingIdx + 1;
                    }
                }
            }
        }

        private CharacterStatsPart GetOrCreateCharacterStatsPart(CharacterRuntimeData characterRuntimeData, int teamIdx)
        {
            int id = characterRuntimeData.CharacterData.CharacterId;
            // A row that already exists for this id is returned without Init or reparenting, so it
            // keeps its first parent.
            CharacterStatsPart statsPart = GetStatsPart(id);
            if (statsPart != null)
            {
                return statsPart;
            }

            // New rows are tracked in the list before Init, and each sits under the parent for its
            // team index.
            GameObject go = Instantiate<GameObject>(m_characterStatsPartPrefab);
            statsPart = go.GetComponent<CharacterStatsPart>();
            m_characterStatsParts.Add(statsPart);
            statsPart.transform.SetParent(m_characterStatsPartsParents[teamIdx], false);
            statsPart.Init(characterRuntimeData);
            return statsPart;
        }

        private IEnumerator ResetScrollBarsDelayed()
        {
            // Waiting two frames means the rows added on this display have been through at least
            // one frame before the scroll bars are set to 0.
            yield return null;
            yield return null;
            if (m_statsScrollBars == null)
            {
                yield break;
            }
            for (int i = m_statsScrollBars.Length - 1; i > -1; i--)
            {
                m_statsScrollBars[i].value = 0f;
            }
        }
        #endregion

        #region Refresh
        private void RefreshCharactersStats(GameActorsManager gameActorsManager)
        {
            // Seven stats, from GOAL (0) to GOAL_STOPS (6).
            int statCount = (int)GameStatType.GOAL_STOPS + 1;
            for (int statIdx = 0; statIdx < statCount; statIdx++)
            {
                int characterCount = m_characterStatsParts.Count;
                for (int iChar = characterCount - 1; iChar > -1; --iChar)
                {
                    CharacterStatsPart statsPart = m_characterStatsParts[iChar];
                    
                    // Goalkeepers show only GOAL_STOPS; other characters show every stat except
                    // GOAL_STOPS. Rows that don't show the stat are hidden, so the coloring passes
                    // skip them.
                    if (!MustDisplayStat(statIdx, statsPart.IsGoalKeeper))
                    {
                        statsPart.HideStat(statIdx);
                        continue;
                    }
                    
                    // WriteStats passes the default color, so earlier best or worst coloring is
                    // replaced before this stat is colored again.
                    CharacterGameStats gameStats = gameActorsManager.GetStats(statsPart.CharaterId);
                    WriteStats(gameStats, statIdx, statsPart);
                }

                // A simple stat colors only its value. A ratio stat colors its first part, then
                // its second part unless the stat is GOAL_STOPS, and then its percentage, each
                // time with a fresh best/worst pass.
                if (!DisplayRatio(statIdx))
                {
                    int bestStatValue, worstValue;
                    ComputeStatValuePartColor(statIdx, true, out bestStatValue, out worstValue);
                    ChangeSimpleValueColor(statIdx, bestStatValue, worstValue);
                }
                else
                {
                    int bestStatValue, worstValue;
                    ComputeStatValuePartColor(statIdx, true, out bestStatValue, out worstValue);
                    ChangeStatRatioPartColor(statIdx, true, bestStatValue, worstValue);
                    if (ColorRatioSecondPart(statIdx))
                    {
                        ComputeStatValuePartColor(statIdx, false, out bestStatValue, out worstValue);
                        ChangeStatRatioPartColor(statIdx, false, bestStatValue, worstValue);
                    }

                    float bestStatValueRatio, worstValueRatio;
                    ComputePercentColor(statIdx, out bestStatValueRatio, out worstValueRatio);
                    ChangePercentColor(statIdx, bestStatValueRatio, worstValueRatio);
                }
            }
        }

        

        /// <summary>
        /// Finds the highest and lowest value of one stat among the rows that take part, recording
        /// every tied row. For values 3, 5, 5, 1 the best is 5 at rows 1 and 2 and the worst is 1
        /// at row 3. The first part is MainValue and the second is TotalRatioValue. If no row
        /// qualifies, best stays int.MinValue, worst stays int.MaxValue and both lists stay empty.
        /// </summary>
        private void ComputeStatValuePartColor(int statIdx, bool isFirstPart, out int bestStatValue, out int worstValue)
        {
            bestStatValue = int.MinValue;
            worstValue = int.MaxValue;
            int characterCount = m_characterStatsParts.Count;
            if (m_bestStatIdx == null)
            {
                // The lists are created sized to the row count on first use and only cleared on
                // later calls.
                m_bestStatIdx = new FixedSizeArray<int>(characterCount, true);
                m_worstStatIdx = new FixedSizeArray<int>(characterCount, true);
            }
            else
            {
                m_bestStatIdx.Clear();
                m_worstStatIdx.Clear();
            }
            for (int iChar = 0; iChar < characterCount; iChar++)
            {
                // Hidden rows are skipped, and for ratio stats so are rows whose ratio is not
                // displayed, so only the remaining rows take part.
                if (m_characterStatsParts[iChar].CharacterLineStats[statIdx].IsHidden ||
                    (DisplayRatio(statIdx) && !m_characterStatsParts[iChar].CharacterLineStats[statIdx].IsRatioDisplayed()))
                {
                    continue;
                }
                int statValue = isFirstPart ? 
                    m_characterStatsParts[iChar].CharacterLineStats[statIdx].MainValue : 
                    m_characterStatsParts[iChar].CharacterLineStats[statIdx].TotalRatioValue;

                // A higher value restarts the best list, and an equal value adds to it; the worst
                // list works the same way with lower values.
                if (statValue > bestStatValue)
                {
                    bestStatValue = statValue;
                    m_bestStatIdx.Clear();
                    m_bestStatIdx.Add(iChar);
                }
                else if (statValue == bestStatValue)
                {
                    m_bestStatIdx.Add(iChar);
                }

                if (statValue < worstValue)
                {
                    worstValue = statValue;
                    m_worstStatIdx.Clear();
                    m_worstStatIdx.Add(iChar);
                }
                else if (statValue == worstValue)
                {
                    m_worstStatIdx.Add(iChar);
                }
            }
        }

        /// <summary>
        /// Same search as ComputeStatValuePartColor, but over the float percentage from GetRatio
        /// and only for rows whose ratio is displayed.
        /// </summary>
        private void ComputePercentColor(int statIdx, out float bestStatValue, out float worstValue)
        {
            bestStatValue = float.MinValue;
            worstValue = float.MaxValue;
            int characterCount = m_characterStatsParts.Count;
            if (m_bestStatIdx == null)
            {
                m_bestStatIdx = new FixedSizeArray<int>(characterCount, true);
                m_worstStatIdx = new FixedSizeArray<int>(characterCount, true);
            }
            else
            {
                m_bestStatIdx.Clear();
                m_worstStatIdx.Clear();
            }

            for (int iChar = 0; iChar < characterCount; iChar++)
            {
                if (m_characterStatsParts[iChar].CharacterLineStats[statIdx].IsHidden ||
                    !m_characterStatsParts[iChar].CharacterLineStats[statIdx].IsRatioDisplayed())
                {
                    continue;
                }
                float statValue = m_characterStatsParts[iChar].CharacterLineStats[statIdx].GetRatio();

                if (statValue > bestStatValue)
                {
                    bestStatValue = statValue;
                    m_bestStatIdx.Clear();
                    m_bestStatIdx.Add(iChar);
                }
                else if (statValue == bestStatValue)
                {
                    m_bestStatIdx.Add(iChar);
                }

                if (statValue < worstValue)
                {
                    worstValue = statValue;
                    m_worstStatIdx.Clear();
                    m_worstStatIdx.Add(iChar);
                }
                else if (statValue == worstValue)
                {
                    m_worstStatIdx.Add(iChar);
                }
            }
        }

        /// <summary>
        /// Best rows get the best color. Worst rows are colored only when the two values differ, so
        /// when every row ties (for example all at 2), or only one row takes part, all of them keep
        /// the best color.
        /// </summary>
        private void ChangeSimpleValueColor(int statIdx, int bestStatValue, int worstValue)
        {
            for (int statCharIdx = m_bestStatIdx.Count - 1; statCharIdx > -1; statCharIdx--)
            {
                int characterIdx = m_bestStatIdx[statCharIdx];
                m_characterStatsParts[characterIdx].ChangeSimpleValueColor(statIdx, m_bestStatColor);
            }
            if (worstValue != bestStatValue)
            {
                for (int statCharIdx = m_worstStatIdx.Count - 1; statCharIdx > -1; statCharIdx--)
                {
                    int characterIdx = m_worstStatIdx[statCharIdx];
                    m_characterStatsParts[characterIdx].ChangeSimpleValueColor(statIdx, m_worstStatColor);
                }
            }
        }

        /// <summary>
        /// Same best/worst coloring as ChangeSimpleValueColor, applied to the first or second part
        /// of a ratio.
        /// </summary>
        private void ChangeStatRatioPartColor(int statIdx, bool isFirstPart, int bestStatValue, int worstValue)
        {
            for (int statCharIdx = m_bestStatIdx.Count - 1; statCharIdx > -1; statCharIdx--)
            {
                int characterIdx = m_bestStatIdx[statCharIdx];
                m_characterStatsParts[characterIdx].ChangeRatioColor(statIdx, isFirstPart, m_bestStatColor);
            }
            if (worstValue != bestStatValue)
            {
                for (int statCharIdx = m_worstStatIdx.Count - 1; statCharIdx > -1; statCharIdx--)
                {
                    int characterIdx = m_worstStatIdx[statCharIdx];
                    m_characterStatsParts[characterIdx].ChangeRatioColor(statIdx, isFirstPart, m_worstStatColor);
                }
            }
        }

        /// <summary>
        /// Same best/worst coloring, applied to the percentage; the float values are compared
        /// exactly.
        /// </summary>
        private void ChangePercentColor(int statIdx, float bestStatValue, float worstValue)
        {
            for (int statCharIdx = m_bestStatIdx.Count - 1; statCharIdx > -1; statCharIdx--)
            {
                int characterIdx = m_bestStatIdx[statCharIdx];
                m_characterStatsParts[characterIdx].ChangePercentColor(statIdx, m_bestStatColor);
            }
            if (worstValue != bestStatValue)
            {
                for (int statCharIdx = m_worstStatIdx.Count - 1; statCharIdx > -1; statCharIdx--)
                {
                    int characterIdx = m_worstStatIdx[statCharIdx];
                    m_characterStatsParts[characterIdx].ChangePercentColor(statIdx, m_worstStatColor);
                }
            }
        }
        #endregion

        #region Stats configuration
        private void WriteStats(CharacterGameStats gameStats, int statIdx, CharacterStatsPart statsPart)
        {
            switch (statIdx)
            {
                case (int)GameStatType.POINTS:
                    {
                        // Points are goals plus assists, e.g. 2 goals and 1 assist give 3.
                        int pointsCnt = gameStats.GoalsScored + gameStats.AssistsCnt;
                        statsPart.RefreshSimpleStats(pointsCnt, statIdx, m_defaultStatColor);
                        break;
                    }

                case (int)GameStatType.GOAL:
                    {
                        statsPart.RefreshSimpleStats(gameStats.GoalsScored, statIdx, m_defaultStatColor);
                        break;
                    }

                case (int)GameStatType.ASSISTS:
                    {
                        statsPart.RefreshSimpleStats(gameStats.AssistsCnt, statIdx, m_defaultStatColor);
                        break;
                    }

                case (int)GameStatType.CHARGE:
                    {
                        statsPart.RefreshSimpleStats(gameStats.ChargesCnt, statIdx, m_defaultStatColor);
                        break;
                    }

                case (int)GameStatType.FACEOFF:
                    {
                        // Faceoffs won over faceoffs taken.
                        statsPart.RefreshStatsRatio(gameStats.FaceOffWon, gameStats.TotalFaceoffs, statIdx, m_defaultStatColor, true);
                        break;
                    }

                case (int)GameStatType.SHOOT_IN_BOUNDS:
                    {
                        // Shots in bounds over all shots.
                        statsPart.RefreshStatsRatio(gameStats.ShootsInBounds, gameStats.TotalShoots, statIdx, m_defaultStatColor, true);
                        break;
                    }

                case (int)GameStatType.GOAL_STOPS:
                    {
                        // Computed goal stops over cumulated shots in bounds.
                        int savesCnt = gameStats.ComputedGoalStops;
                        statsPart.RefreshStatsRatio(savesCnt, gameStats.CumulatedShootsInBounds, statIdx, m_defaultStatColor, true);
                        break;
                    }
            }
        }

        /// <summary>
        /// Ratio stats show two parts and a percentage; indices outside the enum return false.
        /// </summary>
        private bool DisplayRatio(int statIdx)
        {
            switch (statIdx)
            {
                case (int)GameStatType.GOAL:
                case (int)GameStatType.ASSISTS:
                case (int)GameStatType.POINTS:
                case (int)GameStatType.CHARGE:
                    {
                        return false;
                    }

                case (int)GameStatType.FACEOFF:
                case (int)GameStatType.SHOOT_IN_BOUNDS:
                case (int)GameStatType.GOAL_STOPS:
                    {
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// Only GOAL_STOPS leaves its second part uncolored.
        /// </summary>
        private bool ColorRatioSecondPart(int statIdx)
        {
            switch (statIdx)
            {
                case (int)GameStatType.GOAL_STOPS:
                    {
                        return false;
                    }
            }
            return true;
        }

        private bool MustDisplayStat(int statIdx, bool isGoalKeeper)
        {
            if (isGoalKeeper)
            {
                switch (statIdx)
                {
                    case (int)GameStatType.GOAL_STOPS:
                        {
                            return true;
                        }
                }
                return false;
            }

            switch (statIdx)
            {
                case (int)GameStatType.GOAL_STOPS:
                    {
                        return false;
                    }
            }

            return true;
        }



        #endregion

        /// <summary>
        /// Backward linear search by character id; returns null if no row matches.
        /// </summary>
        private CharacterStatsPart GetStatsPart(int characterId)
        {
            for (int i = m_characterStatsParts.Count - 1; i > -1; i--)
            {
                if (m_characterStatsParts[i].CharaterId == characterId)
                {
                    return m_characterStatsParts[i];
                }
            }
            return null;
        }

        #region Callbacks
        public void OnBackButtonClicked()
        {
            // The click sound shows whether GameManager accepted the back action.
            if (Singleton<GameManager>.Instance.OnGameStatsPanelBack())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnPlayButtonClicked()
        {
            // The OK sound plays whatever TryContinueToPlay returns.
            Singleton<GameManager>.Instance.TryContinueToPlay();
            UISoundPlayer.PlayClickSoundOk();
        }
        #endregion
    }
}
