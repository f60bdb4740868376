/*
 * Implements the team-simulation hooks with random rolls tuned by serialized fields. Stamina is
 * fully restored after a period on a curve-driven chance, and topped up after a match by a random
 * amount; a tier-weighted roll can unlock one locked teammate per call. New-match lineups and
 * substitutions are built the same way: each candidate is scored by its stamina-based average plus
 * a random bonus, or -1 when not selectable, and the list is sorted from the highest score. The
 * order is then written as roster indices: best goalkeeper, defender and attacker, then the rest.
 * Candidate entries come from a reusable pool and go back to it after each build.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.DatabaseManagement;
using LanvaNix.GameConfiguration;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Settings;
using LanvaNix.Saves.TeamSaves;
using LanvaNix.Saves;
using LanvaNix.GameManagement.CharactersStamina;

namespace LanvaNix.GameManagement.GameModes.TeamSimulation
{
    [CreateAssetMenu(fileName = "simpleTeamSimulator", menuName = "LanvaNix/Game Management/Game Modes settings/Team simulation/Simple Team Simulator")]
    public class SimpleTeamSimulator : ITeamSimulator
    {
        /// <summary>
        /// Bounds of the random stamina amount added to each selected character after a match; x is
        /// the minimum and y the maximum.
        /// </summary>
        [Header("Stamina")]
        [SerializeField]
        private Vector2 m_staminaRegenerationRange = new Vector2(0f, 5f);

        /// <summary>
        /// Evaluated at current stamina divided by max stamina. The result is the chance of a full
        /// restore at the end of a period.
        /// </summary>
        [SerializeField]
        private AnimationCurve m_restorationChancesCurve;


        /// <summary>
        /// Base unlock chance for tier 0. It is divided by one plus the character's tier, so with
        /// the default, tier 2 gets 0.1 / 3, about 0.033.
        /// </summary>
        [Header("Character Unlocking")]
        [SerializeField]
        private float m_characterUnlockingChance = 0.1f;
        
        /// <summary>
        /// Added to the player's highest unlocked tier to cap the tiers eligible for unlocking. A
        /// player at tier 2 with offset 1 allows tiers up to 3.
        /// </summary>
        [SerializeField]
        private int m_maxUnlockedTiersOffsetFromPlayerTeam = 1;


        /// <summary>
        /// Created on the first build by InitSelectionData and kept between builds.
        /// </summary>
        [System.NonSerialized]
        private CustomPool<CharacterSelectionData> m_characterSelectionDataPool;
        /// <summary>
        /// Work list of candidates for the build in progress, sorted by score. Entries leave it as
        /// they are placed in the order.
        /// </summary>
        [System.NonSerialized]
        private List<CharacterSelectionData> m_currentSelectionData;
        /// <summary>
        /// Upper bound of the random bonus added to each candidate's score when a new lineup is
        /// generated; a larger bound lets a lower average outrank a higher one more often.
        /// </summary>
        [FormerlySerializedAs("m_maxSelectionRandomInfluence")]
        [SerializeField]
        [Header("Team selection")]
        private float m_maxNewSelectionRandomInfluence = 1f;
        /// <summary>
        /// The same bound, used for the score in substitutions.
        /// </summary>
        [SerializeField]
        private float m_maxSubstitutionRandomInfluence = 1f;


        /// <summary>
        /// Each selected character rolls once, and a roll at or below the curve value adds max
        /// stamina. Example: stamina 30 of 100 reads the curve at 0.3; if the curve returns 0.4,
        /// any roll up to 0.4 adds 100.
        /// </summary>
        public override void OnMatchPeriodEnd(RuntimeTeamConfig runtimeTeamConfig, TeamsDatabaseManager teamsDatabaseManager)
        {
            CharactersStaminaManager staminaManager = GlobalManager.Instance.StaminaManager;

            float maxStamina = staminaManager.StaminaComputer.MaxStamina;

            for (int i = runtimeTeamConfig.GetSelectedCharactersCnt() - 1; i > -1; --i)
            {
                CharacterRuntimeData characterRuntimeData = runtimeTeamConfig.GetSelectionTeammateRuntimeData(i);

                float randomChance = Random.Range(0f, 1f);
                if (randomChance <= m_restorationChancesCurve.Evaluate(characterRuntimeData.CurrentStamina / maxStamina))
                {
                    characterRuntimeData.AddStamina(maxStamina);
                }
            }
        }


        /// <summary>
        /// Each selected character gets an independent random amount within the range.
        /// </summary>
        public override void OnMatchFinished(RuntimeTeamConfig runtimeTeamConfig, TeamsDatabaseManager teamsDatabaseManager)
        {
            for (int i = runtimeTeamConfig.GetSelectedCharactersCnt() - 1; i > -1; --i)
            {
                CharacterRuntimeData characterRuntimeData = runtimeTeamConfig.GetSelectionTeammateRuntimeData(i);

                characterRuntimeData.AddStamina(Random.Range(m_staminaRegenerationRange.x, m_staminaRegenerationRange.y));
            }
        }


        /// <summary>
        /// Walks the selection from its last entry and stops at the first successful unlock, so
        /// this unlocks at most one character per call. Only characters that are not available to
        /// play, are visible, and are within the tier cap get a roll.
        /// </summary>
        public override bool TryUnlockTeammates(RuntimeTeamConfig runtimeTeamConfig, TeamsDatabaseManager teamsDatabaseManager)
        {
            GameSavesManager gameSavesManager = GameSavesManager.Instance as GameSavesManager;
            RuntimeTeamConfig playerTeamConfig = teamsDatabaseManager.GetRuntimeTeamConfig(gameSavesManager.GetSelectedTeamId());

            int maxTier = playerTeamConfig.GetMaxTiersUnlockedCharacter() + m_maxUnlockedTiersOffsetFromPlayerTeam;

            for (int i = runtimeTeamConfig.GetSelectedCharactersCnt() - 1; i > -1; --i)
            {
                CharacterRuntimeData characterRuntimeData = runtimeTeamConfig.GetSelectionTeammateRuntimeData(i);

                if (!characterRuntimeData.IsAvailableToPlay())
                {
                    CharacterData characterData = characterRuntimeData.CharacterData;

                    if (characterData.IsVisible && characterData.TeamTiers <= maxTier)
                    {
                        float randomChance = Random.Range(0f, 1f);

                        if (randomChance <= m_characterUnlockingChance / (1 + characterData.TeamTiers))
                        {
                            gameSavesManager.UnlockCharacter(characterRuntimeData);
                            return true;
                        }
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Has three outcomes. It generates a lineup when asked, or when the saved selection is
        /// empty; the save is read only when generation was not asked and saved data is allowed. It
        /// restores the saved composition when saved data is allowed and not empty. Otherwise
        /// nothing changes. A generated selection is saved only when both useSavedData and
        /// saveTeamsSaveobject are true.
        /// </summary>
        public override void UpdateNewMatchTeamSelection(RuntimeTeamConfig runtimeTeamConfig, GameSavesManager gameSavesManager, bool useSavedData, bool generateSelection, bool saveTeamsSaveobject = true)
        {
            //Get saved team data if necessary
            TeamSaveObject teamSaveObject = null;
            if (!generateSelection && useSavedData)
            {
                teamSaveObject = gameSavesManager.GetTeamSaveObject(runtimeTeamConfig.TeamId);
                if (teamSaveObject.SelectedCharacters.Count == 0)
                {
                    generateSelection = true;
                }
            }

            if (generateSelection)
            {
                //Team selection needs to be re-generated, we find team suggestions from chracter market/database
                GlobalManager globalManager = GlobalManager.Instance;
                CharacterCharacteristicsSettings characteristicsSettings = globalManager.CharacteristicsSettings;
                ICharacterStaminaComputer staminaComputer = globalManager.StaminaComputer;

                // A null manager argument falls back to the shared instance, which is then used to
                // find the player's team.
                if (gameSavesManager == null)
                {
                    gameSavesManager = GameSavesManager.Instance as GameSavesManager;
                }
                TeamConfig playerTeamConfig = globalManager.TeamDatabaseManager.GetTeamConfig(gameSavesManager.GetSelectedTeamId());

                // Passes the player's team so its characters are left out of this lineup;
                // GenerateTeamSelection drops that exclusion when it is this same team.
                GenerateTeamSelection(runtimeTeamConfig, characteristicsSettings, staminaComputer, playerTeamConfig);

                if (useSavedData && saveTeamsSaveobject)
                {
                    gameSavesManager.SaveTeamSelection(runtimeTeamConfig);
                }
            }
            else if (useSavedData)
            {
                runtimeTeamConfig.SetTeamComposition(teamSaveObject, false);
            }
        }


        /// <summary>
        /// Rewrites the team's own OrderedCharactersIdx list in place with roster indices. Every
        /// roster member that does not belong to teamToExclude becomes a candidate.
        /// </summary>
        public void GenerateTeamSelection(RuntimeTeamConfig runtimeTeamConfig, CharacterCharacteristicsSettings characterCharacteristicsSettings, ICharacterStaminaComputer staminaComputer, TeamConfig teamToExclude)
        {
            int rosterSize = runtimeTeamConfig.GetRosterSize();
            InitSelectionData(rosterSize);

            if (teamToExclude == runtimeTeamConfig.TeamConfig)
            {
                teamToExclude = null;
            }

            //Create work list
            for (int i = 0; i < rosterSize; ++i)
            {
                CharacterRuntimeData runtimeData = runtimeTeamConfig.GetTeammateRuntimeDataFromRosterIdx(i);
                if (teamToExclude != null && teamToExclude.ContainsCharacter(runtimeData.CharacterId)) //If we exclude specific players
                {
                    continue;
                }

                CharacterSelectionData selectionData = m_characterSelectionDataPool.AllocateOrCreate();
                selectionData.Init(runtimeData);

                // && binds before ||, so a character is selectable when it is available to play,
                // or when the team may use locked characters and the character is visible.
                bool selectable = (runtimeTeamConfig.TeamConfig.CanUseLockedCharacters() && runtimeData.IsVisible || runtimeData.IsAvailableToPlay());
                selectionData.SelectionOverallCoef = ComputeNewSelectionCoef(runtimeData, characterCharacteristicsSettings, staminaComputer, selectable);

                m_currentSelectionData.Add(selectionData);
            }
            //Sort list by selection coef
            m_currentSelectionData.Sort(CharacterSelectionData.SortSelectionDataBySelectionCoef);

            // This list is the team's own, so clearing it here and filling it below changes the
            // team's selection order directly.
            List<int> newOrderedSelection = runtimeTeamConfig.OrderedCharactersIdx;
            newOrderedSelection.Clear();

            //Then select the wanted players: 1 GK and best DF and ATT
            SelectBestCandidate(runtimeTeamConfig, (int)PlayerType.GoalKeeper, newOrderedSelection);
            SelectBestCandidate(runtimeTeamConfig, (int)PlayerType.Defender, newOrderedSelection);
            SelectBestCandidate(runtimeTeamConfig, (int)PlayerType.Attacker, newOrderedSelection);

            //Select remaining players
            FillRemainingPlayers(runtimeTeamConfig, newOrderedSelection, (int)PlayerType.GoalKeeper);
            // The first fill adds every remaining non-goalkeeper in score order. The second adds
            // what is left, which is only goalkeepers. Example: with two keepers, the weaker one
            // ends up last, after all outfield players.
            FillRemainingPlayers(runtimeTeamConfig, newOrderedSelection, -1);
        }


        /// <summary>
        /// Unselectable characters score -1, which sorts them below every candidate that scores
        /// more than -1. Others get the stamina computer's current average plus a random bonus of
        /// up to m_maxNewSelectionRandomInfluence.
        /// </summary>
        private float ComputeNewSelectionCoef(CharacterRuntimeData characterRuntimeData, CharacterCharacteristicsSettings characterCharacteristicsSettings, ICharacterStaminaComputer staminaComputer, bool isSelectionnable)
        {
            if (!isSelectionnable)
            {
                return -1;
            }

            return staminaComputer.GetCurrentAverage(characterRuntimeData, characterCharacteristicsSettings) + Random.Range(0f, m_maxNewSelectionRandomInfluence);
        }


        /// <summary>
        /// Fetches the shared settings and the player's team, then delegates to
        /// GenerateSubstitionSelection with the player's team as teamToExclude, writing into the
        /// caller's list.
        /// </summary>
        public override void ProceedToSubstitutions(RuntimeTeamConfig runtimeTeamConfig, List<int> newOrderedSelection)
        {
            GlobalManager globalManager = GlobalManager.Instance;
            CharacterCharacteristicsSettings characteristicsSettings = globalManager.CharacteristicsSettings;
            ICharacterStaminaComputer staminaComputer = globalManager.StaminaComputer;
            GameSavesManager gameSavesManager = GameSavesManager.Instance as GameSavesManager;
            TeamConfig playerTeamConfig = globalManager.TeamDatabaseManager.GetTeamConfig(gameSavesManager.GetSelectedTeamId());

            GenerateSubstitionSelection(runtimeTeamConfig, newOrderedSelection, characteristicsSettings, staminaComputer, playerTeamConfig);
        }


        /// <summary>
        /// Same build as GenerateTeamSelection, but over the current selection instead of the whole
        /// roster, and it writes into the caller's list. Selection positions below
        /// PlayingCharactersCnt count as currently playing when scoring.
        /// </summary>
        public void GenerateSubstitionSelection(RuntimeTeamConfig runtimeTeamConfig, List<int> newOrderedSelection, CharacterCharacteristicsSettings characterCharacteristicsSettings, ICharacterStaminaComputer staminaComputer, TeamConfig teamToExclude)
        {
            int charactersInTeam = runtimeTeamConfig.GetSelectedCharactersCnt();
            InitSelectionData(charactersInTeam);

            int playingCharactersCnt = runtimeTeamConfig.PlayingCharactersCnt;
            //Create work list
            for (int i = 0; i < charactersInTeam; ++i)
            {
                CharacterRuntimeData runtimeData = runtimeTeamConfig.GetSelectionTeammateRuntimeData(i);
                if (teamToExclude != null && teamToExclude.ContainsCharacter(runtimeData.CharacterId))
                {
                    continue;
                }

                CharacterSelectionData selectionData = m_characterSelectionDataPool.AllocateOrCreate();
                selectionData.Init(runtimeData);

                bool isSelectionnable = (runtimeTeamConfig.TeamConfig.CanUseLockedCharacters() && runtimeData.CharacterData.IsVisible || runtimeData.IsAvailableToPlay());
                selectionData.SelectionOverallCoef = ComputeSubstitutionSelectionCoef(runtimeData, characterCharacteristicsSettings, staminaComputer, i < playingCharactersCnt, isSelectionnable);

                m_currentSelectionData.Add(selectionData);
            }
            //Sort list by selection coef
            m_currentSelectionData.Sort(CharacterSelectionData.SortSelectionDataBySelectionCoef);

            newOrderedSelection.Clear();

            //Then select the wanted players: 1 GK and best DF and ATT
            SelectBestCandidate(runtimeTeamConfig, (int)PlayerType.GoalKeeper, newOrderedSelection);
            SelectBestCandidate(runtimeTeamConfig, (int)PlayerType.Defender, newOrderedSelection);
            SelectBestCandidate(runtimeTeamConfig, (int)PlayerType.Attacker, newOrderedSelection);

            //Select remaining players
            FillRemainingPlayers(runtimeTeamConfig, newOrderedSelection, (int)PlayerType.GoalKeeper);
            FillRemainingPlayers(runtimeTeamConfig, newOrderedSelection, -1);
        }


        /// <summary>
        /// Returns -1 for unselectable characters and for bench characters who already played this
        /// match, so they sort after the others. On-field characters keep a normal score even
        /// though they have played.
        /// </summary>
        private float ComputeSubstitutionSelectionCoef(CharacterRuntimeData characterRuntimeData, CharacterCharacteristicsSettings characterCharacteristicsSettings, ICharacterStaminaComputer staminaComputer, bool isPlaying, bool isSelectionnable)
        {
            if (!isSelectionnable)
            {
                return -1;
            }

            if (!isPlaying && characterRuntimeData.HasPlayedCurrentMatch)
            {
                return -1;
            }

            return staminaComputer.GetCurrentAverage(characterRuntimeData, characterCharacteristicsSettings) + Random.Range(0f, m_maxSubstitutionRandomInfluence);
        }


        /// <summary>
        /// The first call creates the work list and the pool. Later calls return the previous
        /// build's leftover entries to the pool and empty the list, so each build starts from an
        /// empty list.
        /// </summary>
        private void InitSelectionData(int charactersInTeam)
        {
            if (m_currentSelectionData == null)
            {
                m_currentSelectionData = new List<CharacterSelectionData>(charactersInTeam);
                m_characterSelectionDataPool = new CustomPool<CharacterSelectionData>(GlobalManager.Instance.TeamDatabaseManager.MaxCharactersPerTeam, charactersInTeam);
            }
            else
            {
                ReleaseSelectionData();
            }
        }


        /// <summary>
        /// Takes the first entry of the given type, which has the highest score because the list is
        /// sorted. It adds that entry's roster index and removes it so later passes cannot add it
        /// twice. Adds nothing when no candidate has that type.
        /// </summary>
        private void SelectBestCandidate(RuntimeTeamConfig runtimeTeamConfig, int playerType, List<int> newOrderedSelection)
        {
            for (int i = 0, max = m_currentSelectionData.Count; i < max; ++i)
            {
                //Since list is sorted by coef, we select first player matching type
                CharacterData characterData = m_currentSelectionData[i].CharacterRuntimeData.CharacterData;
                if (characterData.PlayerType == playerType)
                {
                    newOrderedSelection.Add(runtimeTeamConfig.GetCharacterRosterIdx(characterData.CharacterId));

                    //Release element from candidate list
                    m_characterSelectionDataPool.Release(m_currentSelectionData[i]);
                    m_currentSelectionData.RemoveAt(i);

                    return;
                }
            }
        }


        private void FillRemainingPlayers(RuntimeTeamConfig runtimeTeamConfig, List<int> newOrderedSelection, int excludePlayerType = -1)
        {
            // Walks forward in sorted order, stepping the index back after RemoveAt so no entry is
            // skipped. This adds remaining candidates from highest score to lowest.
            for (int i = 0; i < m_currentSelectionData.Count; ++i)
            {
                CharacterData characterData = m_currentSelectionData[i].CharacterRuntimeData.CharacterData;
                // With a type given, every candidate of another type is added and removed from the
                // list. With -1, every entry still present is added but left in the list.
                if (excludePlayerType > -1)
                {
                    if (characterData.PlayerType != excludePlayerType)
                    {
                        newOrderedSelection.Add(runtimeTeamConfig.GetCharacterRosterIdx(characterData.CharacterId));

                        //Release element from candidate list
                        m_characterSelectionDataPool.Release(m_currentSelectionData[i]);
                        m_currentSelectionData.RemoveAt(i);
                        --i;
                    }
                }
                else
                {
                    newOrderedSelection.Add(runtimeTeamConfig.GetCharacterRosterIdx(characterData.CharacterId));
                }
            }

            // The final call, with -1, returns the entries left to the pool.
            if (excludePlayerType < 0) //Last call
            {
                ReleaseSelectionData();
            }
        }


        /// <summary>
        /// Releases entries from the end of the list, then clears it. Entries already placed by
        /// SelectBestCandidate or FillRemainingPlayers were released and removed earlier.
        /// </summary>
        private void ReleaseSelectionData()
        {
            for (int i = m_currentSelectionData.Count - 1; i > -1; --i)
            {
                m_characterSelectionDataPool.Release(m_currentSelectionData[i]);
            }
            m_currentSelectionData.Clear();
        }





        /// <summary>
        /// Returns false on an empty selection, then applies up to three checks, and any failing
        /// check makes the result false.
        /// </summary>
        public override bool IsTeamSelectionValid(RuntimeTeamConfig teamConfig, GameSavesManager gameSavesManager, TeamsDatabaseManager teamsDatabaseManager, bool useSavedData, bool isAiTeam)
        {
            int selectedCharactersCnt = teamConfig.GetSelectedCharactersCnt();
            if (selectedCharactersCnt == 0)
            {
                return false;
            }

            //Just check if first players are not the same:
            if (useSavedData)
            {
                TeamSaveObject teamSaveObject = gameSavesManager.GetTeamSaveObject(teamConfig.TeamId);
                List<int> characterIds = teamSaveObject.SelectedCharacters;
                // Compares only when the saved list holds at least the default number of playing
                // characters; a shorter saved list skips the comparison. Each of the first
                // DefaultPlayginCharacters saved ids must equal the id at the same selection
                // position.
                if (characterIds.Count >= teamsDatabaseManager.DefaultPlayginCharacters)
                {
                    for (int i = teamsDatabaseManager.DefaultPlayginCharacters - 1; i > -1; --i)
                    {
                        if (characterIds[i] != teamConfig.GetCharacterIdFromSelectionOrder(i))
                        {
                            return false;
                        }
                    }
                }
            }

            //For AI team, some teammates can't be selected
            if (isAiTeam && !teamConfig.TeamConfig.GenerateTeammatesFromDatabase)
            {
                // For an AI team not built from the database, any selected character that is also
                // in the player's roster invalidates the selection.
                RuntimeTeamConfig playerTeamConfig = teamsDatabaseManager.GetRuntimeTeamConfig(gameSavesManager.GetSelectedTeamId());

                for (int i = 0; i < selectedCharactersCnt; ++i)
                {
                    int characterId = teamConfig.GetCharacterIdFromSelectionOrder(i);
                    if (playerTeamConfig.IsPlayerInRoster(characterId))
                    {
                        return false;
                    }
                }
            }


            // For database-generated teams, each of the first DefaultPlayginCharacters selected
            // characters that is not free must be marked unlocked in its save.
            if (teamConfig.TeamConfig.GenerateTeammatesFromDatabase)
            {
                //Check that teammates from database are still available:
                for (int i = teamsDatabaseManager.DefaultPlayginCharacters - 1; i > -1; --i)
                {
                    CharacterRuntimeData characterRuntimeData = teamConfig.GetSelectionTeammateRuntimeData(i);
                    if (!characterRuntimeData.IsFree)
                    {
                        PlayingCharacterSaveObject playingCharacterSaveObject = gameSavesManager.GetPlayingCharacterSaveObject(characterRuntimeData.CharacterId);
                        if (!playingCharacterSaveObject.HasBeenUnlocked)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }






        /// <summary>
        /// Pooled pairing of a character with its score for one selection build. Init resets the
        /// score to 0 before reuse.
        /// </summary>
        public class CharacterSelectionData
        {
            private CharacterRuntimeData m_characterRuntimeData;

            private float m_selectionOverallCoef;


            public CharacterSelectionData()
            {
            }


            public CharacterRuntimeData CharacterRuntimeData
            {
                get
                {
                    return m_characterRuntimeData;
                }
            }
            public float SelectionOverallCoef
            {
                get
                {
                    return m_selectionOverallCoef;
                }
                set
                {
                    m_selectionOverallCoef = value;
                }
            }


            public void Init(CharacterRuntimeData characterRuntimeData)
            {
                m_characterRuntimeData = characterRuntimeData;
                m_selectionOverallCoef = 0f;
            }


            /// <summary>
            /// Negating CompareTo sorts in descending order: 0.8 against 0.5 gives -1, so 0.8 comes
            /// first. List.Sort is not stable, so equal scores may come out in any order.
            /// </summary>
            public static int SortSelectionDataBySelectionCoef(CharacterSelectionData x, CharacterSelectionData y)
            {
                return -x.m_selectionOverallCoef.CompareTo(y.m_selectionOverallCoef);
            }
        }
    }
}
