/*
 * Serves team configurations plus runtime records for characters and teams, each created lazily.
 * TryInit must run before the character and runtime-team lookups: it creates their dictionaries
 * and copies the default stamina, licence and playing-character values from GlobalManager.
 * GetCharacterRuntimeData caches one CharacterRuntimeData per character id, taken from a pool and
 * filled with a CharacterData loaded from Resources. GetRuntimeTeamConfig caches one entry per
 * team id in the same way. The championship team list and its group ids are cached on first
 * request and reused for lookups by group id.
 */
using System;
using System.Collections.Generic;
using LanvaNix.GameConfiguration;
using LanvaNix.ResourcesManagement.Teams;
using UnityEngine;

namespace LanvaNix.DatabaseManagement
{
    public class TeamsDatabaseManager : MonoBehaviour
    {
        [SerializeField, Header("Teams data")]
        private TeamConfigsContainer m_teamConfigsContainer = null;

        [SerializeField]
        private TeamConfig m_championshipData = null;

        [SerializeField]
        private int m_maxCharactersPerTeam = 50;
        public int MaxCharactersPerTeam { get { return m_maxCharactersPerTeam; } }

        /// <summary>
        /// Prefix joined directly to the character id to form the Resources path.
        /// </summary>
        [SerializeField, Header("Characters Data")]
        private string m_charactersDataPath = "";

        // At the begining of each game seasons, we'll have to fill these datas
        [NonSerialized]
        private Gameplay.Characters.ICharacterStaminaComputer m_staminaComputer = null;

        [NonSerialized]
        private TeamConfig[] m_baseChampionshipTeams = null;

        [SerializeField]
        private int m_charactersDataPoolSize = 50;

        /// <summary>
        /// These defaults are overwritten in Init with values from the stamina computer and the
        /// GlobalManager managers; the initial values hold only before that.
        /// </summary>
        [NonSerialized]
        private float m_defaultStamina = 10f;
        [NonSerialized]
        private int m_defaultPlayingLicenses = 3;

        [NonSerialized]
        private float m_defaultPlayingLicenseUse = 0f;
        [NonSerialized]
        private int m_defaultPlayginCharacters = 0;

        /// <summary>
        /// Built once from the base championship teams, in the same order, holding each team's
        /// group id.
        /// </summary>
        public string[] PlayfabTeamsIds
        {
            get
            {
                if(m_playfabTeamsIds == null)
                {
                    TeamConfig[] baseTeams = GetBaseChampionshipTeams();
                    int count = baseTeams.Length;
                    m_playfabTeamsIds = new string[count];
                    for (int i = 0; i < count; ++i)
                    {
                        m_playfabTeamsIds[i] = baseTeams[i].PlayfabTeamGroupId;
                    }
                }

                return m_playfabTeamsIds;
            }
        }

        [NonSerialized]
        private Dictionary<int, CharacterRuntimeData> m_charactersData = null;
        [NonSerialized]
        private CustomPool<CharacterRuntimeData> m_charactersDataPool = null;

        [NonSerialized]
        private Dictionary<int, RuntimeTeamConfig> m_runtimeTeamConfigs = null;

        public int DefaultPlayginCharacters { get { return m_defaultPlayginCharacters; } }
        public TeamConfig ChampionshipData { get { return m_championshipData; } }
        public TeamConfigsContainer TeamConfigsContainer { get { return m_teamConfigsContainer; } }

        [NonSerialized]
        private string[] m_playfabTeamsIds = null;
        /// <summary>
        /// Returns true only on the call that actually initialises; once the character dictionary
        /// exists, later calls do nothing and return false.
        /// </summary>
        public bool TryInit()
        {
            if(m_charactersData == null)
            {
                Init();
                return true;
            }

            return false;
        }

        #region initialisation
        /// <summary>
        /// The dictionary and the pool share the configured size as their starting capacity.
        /// </summary>
        private void Init()
        {
            m_charactersData = new Dictionary<int, CharacterRuntimeData>(m_charactersDataPoolSize);
            m_charactersDataPool = new CustomPool<CharacterRuntimeData>(m_charactersDataPoolSize);

            GlobalManager globalManager = GlobalManager.Instance;
            m_staminaComputer = globalManager.StaminaComputer;
            m_defaultStamina = m_staminaComputer.DefaultStamina;
            m_defaultPlayingLicenses = globalManager.LicensesManager.DefaultStockedLicenses;
            m_defaultPlayingLicenseUse = globalManager.LicensesManager.NewPlayingLicenseUse;
            m_defaultPlayginCharacters = globalManager.GameModesManager.PlayingCharacters;

            m_runtimeTeamConfigs = new Dictionary<int, RuntimeTeamConfig>();
        }
        #endregion initialisation

        #region Team(s) data
        /// <summary>
        /// With includeChampionshipData, an id equal to the championship TeamId returns that config
        /// without searching the container; otherwise this behaves like the one-argument overload.
        /// </summary>
        public TeamConfig GetTeamConfig(int teamId, bool includeChampionshipData)
        {
            if(includeChampionshipData && teamId == m_championshipData.TeamId)
            {
                return m_championshipData;
            }

            return m_teamConfigsContainer.GetTeamConfig(teamId);
        }

        public TeamConfig GetTeamConfig (int teamId)
        {
            return m_teamConfigsContainer.GetTeamConfig(teamId);
        }

        /// <summary>
        /// The container is queried once, and the same array instance is returned afterwards, so
        /// changes to it reach every caller.
        /// </summary>
        public TeamConfig[] GetBaseChampionshipTeams()
        {
            if(m_baseChampionshipTeams == null)
            {
                m_baseChampionshipTeams = m_teamConfigsContainer.GetchampionshipTeams();
            }

            return m_baseChampionshipTeams;
        }

        /// <summary>
        /// Not cached: the container is asked again on every call.
        /// </summary>
        public TeamConfig[] GetChampionshipTeams (TeamConfig excludedTeam)
        {
            return m_teamConfigsContainer.GetchampionshipTeams(excludedTeam);
        }

        public bool IsTeamSelectable (TeamConfig teamConfig)
        {
            return teamConfig.IsInChampionship;
        }

        /// <summary>
        /// The first request for a team id creates and stores an entry initialised with that team's
        /// config and the default playing-character count. Later requests return the stored entry.
        /// forceInitData re-runs Init on it with its existing TeamConfig, so callers keep the same
        /// object.
        /// </summary>
        public RuntimeTeamConfig GetRuntimeTeamConfig(int teamId, bool forceInitData = false)
        {
            RuntimeTeamConfig requestedRuntimeTeamConfig = null;
            // Check in registered
            if (!m_runtimeTeamConfigs.TryGetValue(teamId, out requestedRuntimeTeamConfig))
            {
                // If not present, create a new on
                requestedRuntimeTeamConfig = new RuntimeTeamConfig();
                requestedRuntimeTeamConfig.Init(GetTeamConfig(teamId), m_defaultPlayginCharacters);
                m_runtimeTeamConfigs.Add(teamId, requestedRuntimeTeamConfig);
            } else if (forceInitData)
            {
                requestedRuntimeTeamConfig.Init(requestedRuntimeTeamConfig.TeamConfig, m_defaultPlayginCharacters);
            }

            return requestedRuntimeTeamConfig;
        }

        public TeamConfig GetCharacterTeamConfig(int characterId)
        {
            return m_teamConfigsContainer.GetCharacterTeamConfig(characterId);
        }

        /// <summary>
        /// Fills the base-team cache if needed, then scans from the last team backwards. With
        /// duplicated group ids the later team wins, and null comes back when none matches.
        /// </summary>
        public TeamConfig GetChampionshipTeamConfigFromTeamGroupId(string teamGroupId)
        {
            if(m_baseChampionshipTeams == null)
            {
                GetBaseChampionshipTeams();
            }

            for (int i = m_baseChampionshipTeams.Length - 1; i > -1; --i)
            {
                if(m_baseChampionshipTeams[i].PlayfabTeamGroupId == teamGroupId)
                {
                    return  m_baseChampionshipTeams[i];
                }
            }

            return null;
        }
        #endregion Team(s) data

        #region Character data
        /// <summary>
        /// Requires TryInit first, since the cache dictionary is created there.
        /// </summary>
        public CharacterRuntimeData GetCharacterRuntimeData(int characterId)
        {
            CharacterRuntimeData characterData = GetCachedCharacterRuntimeData(characterId);

            if(characterData != null)
            {
                return characterData;
            }
            else // We've gone through and old character
            {
                characterData = CreateCharacterRuntimeData(characterId);
                m_charactersData.Add(characterId, characterData);
                return characterData;
            }
        }

        /// <summary>
        /// The pooled instance is filled by Init with the default stamina and licence values; its
        /// unlock flag and team match id stay as the pool handed them out.
        /// </summary>
        CharacterRuntimeData CreateCharacterRuntimeData(int characterId)
        {
            CharacterRuntimeData characterData = m_charactersDataPool.AllocateOrCreate();
            characterData.Init(LoadCharacterData(characterId), m_staminaComputer, m_defaultStamina, m_defaultPlayingLicenses, m_defaultPlayingLicenseUse);
            return characterData;
        }

        /// <summary>
        /// Uses the defaults captured in Init, so TryInit must have run.
        /// </summary>
        public void SetCharacterDataDefaultValues(CharacterRuntimeData characterRuntimeData)
        {
            characterRuntimeData.ResetData(m_defaultStamina, m_defaultPlayingLicenses, m_defaultPlayingLicenseUse);
        }

        CharacterRuntimeData GetCachedCharacterRuntimeData(int characterId)
        {
            CharacterRuntimeData characterData = null;

            m_charactersData.TryGetValue(characterId, out characterData);
            return characterData;
        }

        /// <summary>
        /// The id is appended as text to the configured path, e.g. a path of "Characters/" with id
        /// 12 loads "Characters/12". Nothing is cached here.
        /// </summary>
        public CharacterData LoadCharacterData(int characterId)
        {
            CharacterData characterData = Resources.Load<CharacterData>(m_charactersDataPath + characterId);

            return characterData;
        }
        #endregion Character data
    }
    
}
