/*
 * Holds the state of one match between two teams: the pair of RuntimeTeamConfig objects, the score
 * for each team slot, the current period index and optional save objects that receive goal data.
 * Init selects both teams and resets the score and period. RefreshScore updates the score and,
 * when a summary save object was given, records each goal. OnNewGamePeriod and OnMatchQuit flush
 * that goal data, and OnMatchQuit also notifies the runtime data of every selected character.
 * RuntimeTeamConfig keeps one team's roster runtime data, its selection order as roster indices,
 * and the player id of each playing slot; its composition must be set before any call that uses
 * the selection.
 */
using LanvaNix.DatabaseManagement;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Helpers;
using LanvaNix.Gameplay.Settings;
using LanvaNix.GameManagement;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves.TeamSaves;
using System.Collections.Generic;
using UnityEngine;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.Gameplay.Characters.Characteristics;

namespace LanvaNix.GameConfiguration
{
    public class GameMatchConfiguration
    {
        /// <summary>
        /// Source of PeriodsCnt and UseExtratimeIfDraw; it is null until Init, so accessors that
        /// read it throw before Init.
        /// </summary>
        private GameMatchSettings m_matchSettings;

        /// <summary>
        /// Indexed by team match id (TEAM_A_INDEX or TEAM_B_INDEX); Init fills both slots, and
        /// every lookup below assumes neither slot is null.
        /// </summary>
        private RuntimeTeamConfig[] m_selectedTeams;

        private MatchDataSaveObject m_matchDataSaveobject;
        /// <summary>
        /// May be null; every goal record and flush is skipped then.
        /// </summary>
        private MatchSummarySaveObject m_matchSummarySaveObject;

        /// <summary>
        /// Goals per team match id, parallel to m_selectedTeams.
        /// </summary>
        private int[] m_score;

        /// <summary>
        /// Zero-based; a value equal to PeriodsCnt means extra time (see IsExtraTimePeriod).
        /// </summary>
        private int m_currentPeriodIdx;

        /// <summary>
        /// Team match ids: the team that the game modes prepare for the player, then the other one.
        /// </summary>
        public enum TeamMatchIdx
        {
            PlayerTeam = LanvaNixConstants.TEAM_A_INDEX,
            OtherTeam = LanvaNixConstants.TEAM_B_INDEX
        }

        /// <summary>
        /// Values of CurrentPeriodIdx for the regular periods.
        /// </summary>
        public enum GamePeriodId
        {
            FIRST_PERIOD = 0,
            SECOND_PERIOD = 1
        }

        #region CONSTRUCTOR
        /// <summary>
        /// Both arrays keep a length of TEAMS_CNT for the lifetime of the object, and Init reuses
        /// them.
        /// </summary>
        public GameMatchConfiguration()
        {
            m_selectedTeams = new RuntimeTeamConfig[LanvaNixConstants.TEAMS_CNT];
            m_score = new int[LanvaNixConstants.TEAMS_CNT];
        }

        public void Init(GameMatchSettings matchSettings, RuntimeTeamConfig teamA, RuntimeTeamConfig teamB, MatchDataSaveObject matchDataSaveObject = null, MatchSummarySaveObject matchSummarySaveObject = null)
        {
            m_matchSettings = matchSettings;

            // OnTeamSelected tags the team's selected characters with the slot and resets the team
            // to AI. The team's composition must already be set, and any SetPlayer or SetPlayerIds
            // for a human team must come after this call.
            teamA.OnTeamSelected(LanvaNixConstants.TEAM_A_INDEX);
            m_selectedTeams[LanvaNixConstants.TEAM_A_INDEX] = teamA;
            teamB.OnTeamSelected(LanvaNixConstants.TEAM_B_INDEX);
            m_selectedTeams[LanvaNixConstants.TEAM_B_INDEX] = teamB;
            m_score[LanvaNixConstants.TEAM_A_INDEX] = 0;
            m_score[LanvaNixConstants.TEAM_B_INDEX] = 0;

            m_matchDataSaveobject = matchDataSaveObject;
            m_matchSummarySaveObject = matchSummarySaveObject;

            OnNewGame(); //Called also at init because must fit the start match condtions
        }

        /// <summary>
        /// Resets per-match state only; the teams and save objects from Init stay as they are.
        /// </summary>
        public void OnNewGame()
        {
            for (int i = 0; i < LanvaNixConstants.TEAMS_CNT; i++)
                m_score[i] = 0;

            m_currentPeriodIdx = 0;
        }
        #endregion

        /// <summary>
        /// scoreA and scoreB are the totals before this goal: they overwrite the score, then the
        /// scoring slot gets one more. Example: scoreA 1, scoreB 2 and scoringTeamMatchId
        /// TEAM_B_INDEX give 1 and 3.
        /// </summary>
        public void RefreshScore(int scoreA, int scoreB, int scoringTeamMatchId, ScoredGoalData goalData)
        {
            m_score[LanvaNixConstants.TEAM_A_INDEX] = scoreA;
            m_score[LanvaNixConstants.TEAM_B_INDEX] = scoreB;

            m_score[scoringTeamMatchId]++;

            // goalData and its ScorerRuntimeData are read only when a summary save object exists;
            // the goal is stored with the scorer's character id and the total elapsed time.
            if (m_matchSummarySaveObject != null)
                m_matchSummarySaveObject.AddGoalData(scoringTeamMatchId, goalData.ScorerRuntimeData.CharacterId, goalData.GoalTotalElapsedTime);
        }

        /// <summary>
        /// Adds one goal to the score already held, unlike the overload above, which first
        /// overwrites both scores.
        /// </summary>
        public void RefreshScore(int scoringTeamMatchId, ScoredGoalData goalData)
        {
            m_score[scoringTeamMatchId]++;

            if (m_matchSummarySaveObject != null)
                m_matchSummarySaveObject.AddGoalData(scoringTeamMatchId, goalData.ScorerRuntimeData.CharacterId, goalData.GoalTotalElapsedTime);
        }

        /// <summary>
        /// Goal data is flushed to the summary save at each regular period; extra-time periods
        /// return early and flush nothing.
        /// </summary>
        public void OnNewGamePeriod(bool isExtraTimePeriod)
        {
            if(isExtraTimePeriod)
            {
                return;
            }

            if (m_matchSummarySaveObject != null)
                m_matchSummarySaveObject.SaveGoalsData();
        }

        /// <summary>
        /// Flushes the goal data, then calls OnMatchQuit on the database runtime data of every
        /// character in each team's selection order, so both teams must have been set by Init.
        /// </summary>
        public void OnMatchQuit(TeamsDatabaseManager teamsDatabaseManager)
        {
            if (m_matchSummarySaveObject!=null)
                m_matchSummarySaveObject.SaveGoalsData();

            for (int i = 0; i < LanvaNixConstants.TEAMS_CNT; i++)
            {
                RuntimeTeamConfig team = m_selectedTeams[i];
                for(int j = team.GetSelectedCharactersCnt() - 1; j > -1; --j)
                {
                    teamsDatabaseManager.GetCharacterRuntimeData(team.GetCharacterIdFromSelectionOrder(j)).OnMatchQuit();
                }
            }
        }

        #region ACCESSORS
        /// <summary>
        /// Returns the live array, not a copy, so writes through it change the match score.
        /// </summary>
        public int[] Score => m_score;

        public GameMatchSettings MatchSettings => m_matchSettings;

        public MatchDataSaveObject MatchDataSaveobject => m_matchDataSaveobject;

        /// <summary>
        /// This class never advances the index, apart from OnNewGame resetting it to 0; a caller
        /// sets it, and IsNextPeriodExtratime and IsExtraTimePeriod read it.
        /// </summary>
        public int CurrentPeriodIdx { get => m_currentPeriodIdx; set => m_currentPeriodIdx = value; }

        public bool UseExtratimeIfDraw => m_matchSettings.UseExtratimeIfDraw;

        public RuntimeTeamConfig GetSelectedTeamConfigFromTeamMatchId(int teamMatchId)
        {
            return m_selectedTeams[teamMatchId];
        }

        /// <summary>
        /// Linear search over the two slots; returns null when the id is in neither team.
        /// </summary>
        public RuntimeTeamConfig GetTeamFromId(int teamId)
        {
            for (int i = 0; i < LanvaNixConstants.TEAMS_CNT; i++)
            {
                if (m_selectedTeams[i].TeamId == teamId)
                    return m_selectedTeams[i];
            }

            return null;
        }

        /// <summary>
        /// Returns the first slot whose id differs from teamId, so an id that is in neither team
        /// yields the team in slot 0.
        /// </summary>
        public RuntimeTeamConfig GetOpponentTeamFromId(int teamId)
        {
            for (int i = 0; i < LanvaNixConstants.TEAMS_CNT; i++)
            {
                if (m_selectedTeams[i].TeamId != teamId)
                    return m_selectedTeams[i];
            }

            return null;
        }


        /// <summary>
        /// Always TEAMS_CNT, the length fixed in the constructor.
        /// </summary>
        public int GetTeamsCnt()
        {
            return m_selectedTeams.Length;
        }

        /// <summary>
        /// False when teamId is not in the match or the scores are level; otherwise compares the
        /// team's score with the other slot's score.
        /// </summary>
        public bool HasTeamWon(int teamId)
        {
            int teamMatchId = GetTeamMatchIdFromTeamId(teamId);

            if (teamMatchId < 0)
                return false;

            return m_score[teamMatchId == LanvaNixConstants.TEAM_A_INDEX ? LanvaNixConstants.TEAM_A_INDEX : LanvaNixConstants.TEAM_B_INDEX] > m_score[teamMatchId == LanvaNixConstants.TEAM_A_INDEX ? LanvaNixConstants.TEAM_B_INDEX : LanvaNixConstants.TEAM_A_INDEX];
        }

        /// <summary>
        /// True when the period after the current one is at or beyond PeriodsCnt. Example:
        /// PeriodsCnt 2 and CurrentPeriodIdx 1 give 2 &gt;= 2, so true.
        /// </summary>
        public bool IsNextPeriodExtratime()
        {
            return (m_currentPeriodIdx + 1) >= m_matchSettings.PeriodsCnt;
        }

        public bool IsDraw()
        {
            return m_score[LanvaNixConstants.TEAM_A_INDEX] == m_score[LanvaNixConstants.TEAM_B_INDEX];
        }

        /// <summary>
        /// Extra time is the single index right after the regular periods: with PeriodsCnt 2, only
        /// index 2 matches.
        /// </summary>
        public bool IsExtraTimePeriod()
        {
            return m_currentPeriodIdx == m_matchSettings.PeriodsCnt;
        }

        /// <summary>
        /// Returns the slot index, or -1 when teamId is in neither team.
        /// </summary>
        public int GetTeamMatchIdFromTeamId(int teamId)
        {
            for (int i = 0; i < LanvaNixConstants.TEAMS_CNT; i++)
            {
                if (m_selectedTeams[i].TeamId == teamId)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Returns team A only when team A is strictly ahead; on a draw the team in the B slot is
        /// returned.
        /// </summary>
        public RuntimeTeamConfig GetWinningTeam()
        {
            return m_score[LanvaNixConstants.TEAM_A_INDEX] > m_score[LanvaNixConstants.TEAM_B_INDEX] ? m_selectedTeams[LanvaNixConstants.TEAM_A_INDEX] : m_selectedTeams[LanvaNixConstants.TEAM_B_INDEX];
        }

        public RuntimeTeamConfig GetFirstAiTeam()
        {
            for (int i = 0; i < LanvaNixConstants.TEAMS_CNT; i++)
            {
                if (m_selectedTeams[i].IsAiTeam)
                    return m_selectedTeams[i];
            }

            return null;
        }

        public RuntimeTeamConfig GetFirstPlayerTeam()
        {
            for (int i = 0; i < LanvaNixConstants.TEAMS_CNT; i++)
            {
                if (!m_selectedTeams[i].IsAiTeam)
                    return m_selectedTeams[i];
            }

            return null;
        }

        /// <summary>
        /// Returns 0 when both teams are AI, so the result alone does not show whether a human team
        /// exists.
        /// </summary>
        public int GetFirstPlayerTeamMatchId()
        {
            for (int i = 0; i < LanvaNixConstants.TEAMS_CNT; i++)
            {
                if (!m_selectedTeams[i].IsAiTeam)
                    return i;
            }

            return 0;
        }

        /// <summary>
        /// The draw test comes first, so HasTeamWon is reached only with unequal scores; an id that
        /// is in neither team then gives DEFEAT.
        /// </summary>
        public GameResultType GetMatchResult(int teamId)
        {
            if (IsDraw())
                return GameResultType.DRAW;

            return HasTeamWon(teamId) ? GameResultType.VICTORY : GameResultType.DEFEAT;
        }

        /// <summary>
        /// selectedTeamId must belong to the match; a -1 from the lookup makes the array index
        /// throw.
        /// </summary>
        public int GetTeamScore(int selectedTeamId)
        {
            int teamMatchId = GetTeamMatchIdFromTeamId(selectedTeamId);
            return m_score[teamMatchId];
        }

        /// <summary>
        /// Any match id other than TEAM_A_INDEX, including the -1 of an unknown team, reads team
        /// A's score.
        /// </summary>
        public int GetOpponentsScore(int selectedTeamId)
        {
            int teamMatchId = GetTeamMatchIdFromTeamId(selectedTeamId);
            return m_score[teamMatchId == LanvaNixConstants.TEAM_A_INDEX ? LanvaNixConstants.TEAM_B_INDEX : LanvaNixConstants.TEAM_A_INDEX];
        }
        #endregion
    }

    /// <summary>
    /// One team's runtime setup. A selection order maps to a roster index through
    /// m_orderedCharactersIdx, and a roster index maps to a character id through
    /// TeamConfig.TeamRoster and to cached runtime data through m_teamMatesData.
    /// </summary>
    public class RuntimeTeamConfig
    {
        private int m_teamId;
        /// <summary>
        /// Roster indices in selection order; GetNextAvailableCharacterSelectionOrder skips the
        /// first PlayingCharactersCnt entries.
        /// </summary>
        private List<int> m_orderedCharactersIdx;

        /// <summary>
        /// One entry per playing slot, holding a player id or -1 for none; its length is
        /// PlayingCharactersCnt.
        /// </summary>
        private int[] m_playersIds;

        private TeamConfig m_teamConfig;

        /// <summary>
        /// Runtime data per roster index, fetched from the teams database in Init.
        /// </summary>
        private CharacterRuntimeData[] m_teamMatesData;

        private CharacterCharacteristicsModifiersSettings m_aiCharacteristicsGameModeModifier;
        private CharacterCharacteristicsModifiersSettings m_aiCharacteristicsTeamModifier;

        private CharacterCharacteristicsModifiersSettings m_difficultyTeamModifier;

        /// <summary>
        /// Defaults to AI; cleared only through SetPlayer or SetPlayerIds, and set back to true by
        /// OnTeamSelected.
        /// </summary>
        private bool m_isAiTeam = true;

        #region CONSTRUCTOR
        public RuntimeTeamConfig()
        {

        }

        /// <summary>
        /// Buffers are reused when sizes match; the runtime data cache is refilled from the given
        /// team's roster on every call. The selection order is left empty, so a composition must
        /// be set before selection-based calls.
        /// </summary>
        public void Init(TeamConfig teamConfig, int playingCharacters)
        {
            m_teamConfig = teamConfig;
            m_teamId = teamConfig.TeamId;

            if (m_playersIds == null || m_playersIds.Length != playingCharacters)
            {
                m_playersIds = new int[playingCharacters];
            }

            for (int i = 0; i < playingCharacters; i++)
            {
                // -1 marks a slot with no player; SetPlayerIds treats ids above -1 as players.
                m_playersIds[i] = -1;
            }

            int teamRosterCnt = teamConfig.GetRosterSize();
            if (m_teamMatesData == null || m_teamMatesData.Length != teamRosterCnt)
            {
                m_teamMatesData = new CharacterRuntimeData[teamRosterCnt];
            }

            TeamsDatabaseManager teamsDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
            for(int i = teamRosterCnt - 1; i > -1; --i)
            {
                CharacterRuntimeData runtimeData = teamsDatabaseManager.GetCharacterRuntimeData(m_teamConfig.TeamRoster[i]);
                m_teamMatesData[i] = runtimeData;
            }

            if(m_orderedCharactersIdx == null)
            {
                m_orderedCharactersIdx = new List<int>(teamRosterCnt);
            }
            else
            {
                m_orderedCharactersIdx.Clear();
            }

            // Modifiers from an earlier match are dropped; they are set again through the
            // properties.
            m_aiCharacteristicsGameModeModifier = null;
            m_aiCharacteristicsTeamModifier = null;
            m_difficultyTeamModifier = null;
        }

        /// <summary>
        /// Fills the order with roster indices 0 to charactersInTeam - 1; for example, 3 gives [0,
        /// 1, 2].
        /// </summary>
        private void SetDefaultCharactersOrder(int charactersInTeam)
        {
            m_orderedCharactersIdx.Clear();
            for (int i = 0; i < charactersInTeam; ++i)
                m_orderedCharactersIdx.Add(i);
        }
        #endregion

        /// <summary>
        /// Any assignment makes the whole team human, and the flag is pushed to the runtime data of
        /// every selected character.
        /// </summary>
        public void SetPlayer(int playerId, int playingCharacterIdx)
        {
            m_playersIds[playingCharacterIdx] = playerId;
            SetAsAiTeam(false);
        }

        public void OnTeamSelected(int teamMatchId)
        {
            for (int i = GetSelectedCharactersCnt() - 1; i > -1; --i)
            {
                GetSelectionTeammateRuntimeData(i).TeamMatchId = teamMatchId;
            }

            SetAsAiTeam(true);
        }

        /// <summary>
        /// Only characters currently in the selection order get the flag; characters added later
        /// keep their earlier value.
        /// </summary>
        private void SetAsAiTeam(bool isAi)
        {
            m_isAiTeam = isAi;
            for (int i = GetSelectedCharactersCnt() - 1; i > -1; --i)
            {
                GetSelectionTeammateRuntimeData(i).IsPartOfAiTeam = isAi;
            }
        }

        /// <summary>
        /// The count is read before the clear below, because in the non-database branch it is the
        /// size of the previous selection.
        /// </summary>
        public void SetTeamComposition(TeamSaveObject teamSaveObject, bool isSelectedTeam = false)
        {
            int charactersCnt;
            if (m_teamConfig.GenerateTeammatesFromDatabase)
            {
                charactersCnt = GetRosterSize();
            }
            else
            {
                charactersCnt = GetSelectedCharactersCnt();
            }

            List<int> orderedCharactersIds = teamSaveObject.SelectedCharacters;

            // The saved selection comes first, then every roster index below the count that the
            // save lacks, in ascending order. Example: saved [3, 1] with count 5 gives [3, 1, 0,
            // 2, 4].
            m_orderedCharactersIdx.Clear();
            m_orderedCharactersIdx.AddRange(orderedCharactersIds);

            for (int i = 0; i < charactersCnt; i++)
            {
                if (!orderedCharactersIds.Contains(i))
                    m_orderedCharactersIdx.Add(i);
            }
        }

        /// <summary>
        /// Copies the list as given and fills in no missing roster indices, unlike
        /// SetTeamComposition.
        /// </summary>
        public void LoadTeamComposition(List<int> orderedCharactersIdx)
        {
            m_orderedCharactersIdx.Clear();
            int orderedCharactersCnt = orderedCharactersIdx.Count;
            for (int i = 0; i < orderedCharactersCnt; i++)
            {
                m_orderedCharactersIdx.Add(orderedCharactersIdx[i]);
            }
        }

        /// <summary>
        /// Scans selection orders from PlayingCharactersCnt to the end. It returns the first order
        /// whose character is not characterId and is available to play, or, with
        /// addLockedCharacters, merely not hidden; it returns -1 when none qualifies.
        /// </summary>
        public int GetNextAvailableCharacterSelectionOrder(int characterId, bool addLockedCharacters)
        {
            int playingCharacters = PlayingCharactersCnt;

            int selectedCharactersCnt = GetSelectedCharactersCnt();

            for(int i = playingCharacters; i < selectedCharactersCnt; ++i)
            {
                CharacterRuntimeData characterRuntimeData = m_teamMatesData[m_orderedCharactersIdx[i]];
                bool isCharacterAvailable = characterRuntimeData.IsAvailableToPlay() || (addLockedCharacters && !characterRuntimeData.IsHidden());
                if (characterRuntimeData.CharacterId == characterId)
                    continue;

                if(isCharacterAvailable)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// The replaced character must be in the selection, or the -1 from GetCharacterOrder makes
        /// the list indexer throw.
        /// </summary>
        public void ReplaceCharacterBy(int replacedCharacterId, int replacingCharacterOrder, bool shiftPositions = true)
        {
            int replacingCharacterCurrentOrder = GetCharacterOrder(replacedCharacterId);

            int replacingCharacterIdx = m_orderedCharactersIdx[replacingCharacterOrder];
            int replacedCharacterIdx = m_orderedCharactersIdx[replacingCharacterCurrentOrder];

            // Plain swap of the two roster indices.
            if (!shiftPositions)
            {
                m_orderedCharactersIdx[replacingCharacterCurrentOrder] = replacingCharacterIdx;
                m_orderedCharactersIdx[replacingCharacterOrder] = replacedCharacterIdx;
            }
            else
            {
                // Shifting example: with order [a, b, c, d, e], replacing b by order 3, the loop
                // gives [a, b, c, e, e]; then slot 1 gets d and the last slot gets b, ending with
                // [a, d, c, e, b].
                int maxCharactersInRosterIdx = m_orderedCharactersIdx.Count - 1;
                for (int i = replacingCharacterOrder; i < maxCharactersInRosterIdx; ++i)
                    m_orderedCharactersIdx[i] = m_orderedCharactersIdx[i + 1];

                m_orderedCharactersIdx[replacingCharacterCurrentOrder] = replacingCharacterIdx;
                m_orderedCharactersIdx[maxCharactersInRosterIdx] = replacedCharacterIdx;
            }
        }

        #region ACCESSORS
        public int TeamId
        {
            get { return m_teamId; }
            set
            {
                m_teamId = value;
            }
        }

        public List<int> OrderedCharactersIdx => m_orderedCharactersIdx;

        /// <summary>
        /// Fixed by the playingCharacters argument of Init.
        /// </summary>
        public int PlayingCharactersCnt => m_playersIds.Length;

        public int[] PlayersIds => m_playersIds;

        public TeamConfig TeamConfig => m_teamConfig;

        public bool IsAiTeam => m_isAiTeam;

        public CharacterCharacteristicsModifiersSettings AiCharacteristicsGameModeModifier { get => m_aiCharacteristicsGameModeModifier; set => m_aiCharacteristicsGameModeModifier = value; }
        public CharacterCharacteristicsModifiersSettings AiCharacteristicsTeamModifier { get => m_aiCharacteristicsTeamModifier; set => m_aiCharacteristicsTeamModifier = value; }
        public CharacterCharacteristicsModifiersSettings DifficultyTeamModifier { get => m_difficultyTeamModifier; set => m_difficultyTeamModifier = value; }

        public int GetLocalPlayer(int characterIdx)
        {
            return m_playersIds[characterIdx];
        }

        public int GetSelectedCharactersCnt()
        {
            return m_orderedCharactersIdx.Count;
        }

        /// <summary>
        /// Maps a selection order to a roster index, then the roster index to a character id.
        /// </summary>
        public int GetCharacterIdFromSelectionOrder(int selectionOrder)
        {
            return m_teamConfig.TeamRoster[m_orderedCharactersIdx[selectionOrder]];
        }

        public CharacterRuntimeData GetSelectionTeammateRuntimeData(int selectionOrder)
        {
            return m_teamMatesData[m_orderedCharactersIdx[selectionOrder]];
        }

        public CharacterRuntimeData GetTeammateRuntimeDataFromRosterIdx(int rosterIdx)
        {
            return m_teamMatesData[rosterIdx];
        }

        /// <summary>
        /// playersIds must hold at least PlayingCharactersCnt entries. The call can only make the
        /// team human: a list of all -1 leaves the AI flag as it was.
        /// </summary>
        public void SetPlayerIds(List<int> playersIds)
        {
            int playersCnt = m_playersIds.Length;
            bool isAiTeam = true;
            for (int i = 0; i < playersCnt; i++)
            {
                m_playersIds[i] = playersIds[i];

                if (playersIds[i] > -1)
                    isAiTeam = false;
            }

            if(!isAiTeam)
                SetAsAiTeam(false);
        }

        public int GetRosterSize()
        {
            return m_teamConfig.GetRosterSize();
        }
        #endregion

        /// <summary>
        /// Searches from the end, so if a character id appears twice the later order is returned;
        /// returns -1 when the id is absent.
        /// </summary>
        private int GetCharacterOrder(int characterId)
        {
            int[] charactersIdx = m_teamConfig.TeamRoster;
            
            for (int i = m_orderedCharactersIdx.Count -1 ; i > -1; --i)
            {
                if (charactersIdx[m_orderedCharactersIdx[i]] == characterId)
                    return i;
            }

            return -1;
        }

        public int GetCharacterSelectionOrderFromRosterIdx(int rosterIdx)
        {
            for (int i = m_orderedCharactersIdx.Count - 1; i > -1; --i)
            {
                if (m_orderedCharactersIdx[i] == rosterIdx)
                    return i;
            }

            return -1;
        }


        /// <summary>
        /// Position of the character id in TeamRoster, or -1 when it is absent.
        /// </summary>
        private int GetCharacterIdxInTeam(int characterId)
        {
            for (int i = m_teamConfig.TeamRoster.Length - 1;  i > -1; --i)
            {
                if (m_teamConfig.TeamRoster[i] == characterId)
                    return i;
            }

            return -1;
        }

        public int GetCharacterRosterIdx(int characterId)
        {
            return m_teamConfig.GetCharacterRosterIdx(characterId);
        }

        /// <summary>
        /// Highest TeamTiers among roster characters that are both visible and available;
        /// int.MinValue when none qualify.
        /// </summary>
        public int GetMaxTiersUnlockedCharacter()
        {
            int maxTiers = int.MinValue;

            for(int i = m_teamMatesData.Length - 1; i > -1; --i)
            {
                if (m_teamMatesData[i].IsVisible && m_teamMatesData[i].IsAvailableToPlay() && maxTiers < m_teamMatesData[i].CharacterData.TeamTiers) 
                    maxTiers = m_teamMatesData[i].CharacterData.TeamTiers;
            }

            return maxTiers;
        }

        public bool IsPlayerInRoster(int currentCharacterId)
        {
            return m_teamConfig.ContainsCharacter(currentCharacterId);
        }
    }
}
