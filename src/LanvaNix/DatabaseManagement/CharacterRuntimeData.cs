/*
 * Keeps one character's changing per-season state (stamina, playing licences, unlock flag and
 * match participation) next to its static CharacterData. Init must run first: the stamina helpers
 * go through the stamina computer it stores, and the goalkeeper flag it sets decides whether saved
 * stamina is loaded. In a match, OnStartPlaying links the on-pitch Character and records start
 * values, and OnStopPlaying unlinks it. OnMatchQuit returns the entry to the AI-team,
 * not-yet-played state. Availability, visibility and purchase checks combine the unlock flag with
 * CharacterData.
 */
using LanvaNix.Gameplay.Characters;
using LanvaNix.ResourcesManagement.Teams;
using UnityEngine;

namespace LanvaNix.DatabaseManagement
{
    public class CharacterRuntimeData
    {
        private CharacterData m_characterData;
        private bool m_wasUnlocked = false;

        /// <summary>
        /// Supplies the min and max bounds and the fullness test for every stamina operation here;
        /// it is null until Init.
        /// </summary>
        private ICharacterStaminaComputer m_staminaComputer;
        private float m_currentStamina = 0f;
        /// <summary>
        /// Stamina captured when the character first enters the current match, and rebased when
        /// stamina is restored while linked.
        /// </summary>
        private float m_matchStartStamina = 0f;
        
        private int m_currentPlayingLicenses = 0;
        /// <summary>
        /// Licence count captured at the first OnStartPlaying of a match;
        /// GetCurrentMatchPlayingLicensesUsed subtracts the current count from it.
        /// </summary>
        private int m_matchStartPlayingLicences = 0;
        private float m_currentLicenseUse = 0f;

        private bool m_isGoalKeeper = false;
        private bool m_isPartOfAITeam = false;

        private bool m_hasPlayedCurrentMatch = false;
        /// <summary>
        /// Set only while the character is on the pitch; UpdateStamina checks it to decide whether
        /// a live character needs refreshing.
        /// </summary>
        private Character m_linkedCharacter = null;
        private int m_teamMatchId = -1;

        public CharacterRuntimeData()
        {

        }

        #region Init datas
        /// <summary>
        /// characterData must be non-null because its PlayerType is read at once for the goalkeeper
        /// flag. Each entry starts as an AI-team member that has not played this match. The unlock
        /// flag, team match id, linked character and match-start values are left as they were.
        /// </summary>
        public void Init(CharacterData characterData, ICharacterStaminaComputer staminaComputer, float stamina, 
            int playingLicenses, float currentPlayingLicenseUse)
        {
            m_characterData = characterData;
            m_staminaComputer = staminaComputer;

            m_currentStamina = stamina;
            m_isGoalKeeper = Singleton<GlobalManager>.Instance.CharactersPlayerTypesSettings.IsGoalKeeper(m_characterData.PlayerType);
            
            m_isPartOfAITeam = true;
            m_hasPlayedCurrentMatch = false;

            m_currentPlayingLicenses = playingLicenses;
            m_currentLicenseUse = currentPlayingLicenseUse;
        }

        /// <summary>
        /// Resets stamina and licence values only; the goalkeeper, team and match flags and the
        /// linked character stay as they are.
        /// </summary>
        public void ResetData(float stamina, int playingLicenses, float currentPlayingLicenseUse)
        {
            m_currentStamina = stamina;

            m_currentPlayingLicenses = playingLicenses;
            m_currentLicenseUse = currentPlayingLicenseUse;
        }
        #endregion

        #region Play/Stop playing functions
        public void OnStartPlaying(Character linkedCharacter)
        {
            // Only the first call in a match records the start values, so re-entering the pitch
            // keeps the original baseline for licence use; the link is set on every entry.
            m_linkedCharacter = linkedCharacter;
            if(!m_hasPlayedCurrentMatch)
            {
                m_hasPlayedCurrentMatch = true;
                m_matchStartStamina = m_currentStamina;
                m_matchStartPlayingLicences = m_currentPlayingLicenses;
            }
        }

        /// <summary>
        /// Only unlinks, so HasPlayedCurrentMatch stays set and a later OnStartPlaying in the same
        /// match keeps the first baseline.
        /// </summary>
        public void OnStopPlaying() // Temporarily stop playing - After a match for example
        {
            m_linkedCharacter = null;
        }

        /// <summary>
        /// Clearing HasPlayedCurrentMatch lets the next OnStartPlaying record fresh start values.
        /// </summary>
        public void OnMatchQuit() // End of the use of the character (not playing in the current team)
        {
            m_hasPlayedCurrentMatch = false; 
            m_isPartOfAITeam = true;
            m_linkedCharacter = null;
        }
        #endregion Play/Stop playing functions

        #region Stamina / Playing licenses
        /// <summary>
        /// A plain update only stores the value. A restoration while linked also refreshes the live
        /// character and rebases the start stamina, so stamina gained mid-match does not count as
        /// used.
        /// </summary>
        public void UpdateStamina(float currentStamina, bool onStaminaRestoration = false)
        {
            m_currentStamina = currentStamina;
            if(onStaminaRestoration && m_linkedCharacter != null) // If the character is playing, refresh the stamina
            {
                m_linkedCharacter.CharacteristicsManager.RefreshStamina();
                m_matchStartStamina = currentStamina; // To know the real use of playinng license
            }
        }

        /// <summary>
        /// Characters outside the player's team never qualify; player-team characters qualify until
        /// the computer reports full.
        /// </summary>
        public bool CanRestoreStamina(bool isInPlayerTeam)
        {
            if(isInPlayerTeam)
            {
                return !m_staminaComputer.IsFull(m_currentStamina);
            }

            return false;
        }

        public bool IsStaminaFull()
        {
            return m_staminaComputer.IsFull(m_currentStamina);
        }

        /// <summary>
        /// Clamped at MaxStamina: 8 current plus 5 regenerated with a max of 10 gives 10.
        /// </summary>
        public void AddStamina(float regeneratedStamina)
        {
            m_currentStamina = Mathf.Min(m_currentStamina + regeneratedStamina, m_staminaComputer.MaxStamina);
        }

        /// <summary>
        /// Clamped at MinStamina: 3 current minus 5 lost with a minimum of 0 gives 0.
        /// </summary>
        public void LoseStamina(float lostStamina)
        {
            m_currentStamina = Mathf.Max(m_staminaComputer.MinStamina, m_currentStamina - lostStamina);
        }
        #endregion Stamina / Playing licenses

        #region Saves
        /// <summary>
        /// Must follow Init, since CanLoseStamina reads the goalkeeper flag set there. Goalkeepers
        /// keep the stamina given to Init. Licences, licence use and the unlock flag are always
        /// loaded.
        /// </summary>
        public void LoadData(Saves.TeamSaves.PlayingCharacterSaveObject saveObject)
        {
            m_currentPlayingLicenses = saveObject.PlayingLicenceses;

            if(CanLoseStamina())
            {
                m_currentStamina = saveObject.Stamina; 
            }

            m_currentLicenseUse = saveObject.CurrentPlayingLicenseUse;
            m_wasUnlocked = saveObject.HasBeenUnlocked;
        }
        #endregion Saves
        #region Getters/Setters
        public CharacterData CharacterData { get { return m_characterData; } }
        public ICharacterStaminaComputer StaminaComputer { get { return m_staminaComputer; } }

        public float CurrentStamina
        {
            get { return m_currentStamina; }
            set { m_currentStamina = value; }
        }

        public bool IsGoalKeeper { get { return m_isGoalKeeper; } }

        public bool IsPartOfAiTeam
        {
            get { return m_isPartOfAITeam; }
            set { m_isPartOfAITeam = value; }
        }

        public int TeamMatchId
        {
            get { return m_teamMatchId; }
            set { m_teamMatchId = value; }
        }

        public int CharacterId { get { return m_characterData.CharacterId; } }

        public bool HasPlayedCurrentMatch
        {
            get { return m_hasPlayedCurrentMatch; }
            set { m_hasPlayedCurrentMatch = value; }
        }

        public int CurrentPlayingLicenses
        {
            get { return m_currentPlayingLicenses; }
            set { m_currentPlayingLicenses = value; }
        }

        public float CurrentLicenseUse
        {
            get { return m_currentLicenseUse; }
            set { m_currentLicenseUse = value; }
        }

        public bool WasUnlocked
        {
            get { return m_wasUnlocked; }
            set { m_wasUnlocked = value; }
        }

        public float MatchStartStamina { get { return m_matchStartStamina; } }
        #endregion Getters/Setters

        #region Getters properties based on behalf on the datas
        /// <summary>
        /// Unlocked characters are always available; locked ones only when both free and visible.
        /// </summary>
        public bool IsAvailableToPlay ()
        {
            return m_wasUnlocked || (m_characterData.IsFree() && m_characterData.IsVisible);
        }

        /// <summary>
        /// Unlocking shows a character even when its data is marked invisible.
        /// </summary>
        public bool IsHidden()
        {
            return !m_characterData.IsVisible && !m_wasUnlocked;
        }

        /// <summary>
        /// True exactly when the character is neither available to play nor hidden: visible, locked
        /// and not free.
        /// </summary>
        public bool CanBeBought()
        {
            return !m_characterData.IsFree() && m_characterData.IsVisible && !m_wasUnlocked;
        }

        public bool IsVisible { get { return m_characterData.IsVisible; } }
        public bool IsFree { get { return m_characterData.IsFree(); } }

        /// <summary>
        /// Licences used since OnStartPlaying, e.g. 5 at kickoff and 3 now gives 2; it is only
        /// meaningful after OnStartPlaying has run.
        /// </summary>
        public int GetCurrentMatchPlayingLicensesUsed ()
        {
            return m_matchStartPlayingLicences - m_currentPlayingLicenses;
        }

        public string GetShortFullName (System.Text.StringBuilder stringBuilder)
        {
            return m_characterData.GetShortFullName(stringBuilder);
        }

        /// <summary>
        /// False only for goalkeepers; LoadData relies on it to skip their saved stamina.
        /// </summary>
        public bool CanLoseStamina()
        {
            return !m_isGoalKeeper;
        }
        #endregion Getters properties based on behalf on the datas
    }
}
